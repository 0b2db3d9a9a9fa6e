/*
 * Controls a player from mouse and keyboard. The left mouse button fires, mouse movement turns the
 * body and pitches the camera, Q/D/Z/S pick a move direction, and Space dashes in that direction.
 * Each reinit locks and hides the cursor.
 */
using UnityEngine;

public class PlayerHumanControllerScript : GenericPlayerControllerClass
{
    private float currentRotationHead = 0.0f;

    protected override void OnReinit()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    protected override void ProcessInputOnUpdate()
    {
        if (Input.GetMouseButtonDown(0))
            Gun.Fire();

        Rotate(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        Vector3 direction = Vector3.zero;

        if (Input.GetKey(KeyCode.Q))
            direction -= transform.right;

        if (Input.GetKey(KeyCode.D))
            direction += transform.right;

        if (Input.GetKey(KeyCode.Z))
            direction += transform.forward;

        // The key vectors are added together without normalizing, so a diagonal move is about 1.41
        // times faster than a straight one.
        if (Input.GetKey(KeyCode.S))
            direction -= transform.forward;

        // Dash and Move are exclusive in a frame. A dash with no key held sets a zero velocity
        // while the dash lasts.
        if (Input.GetKeyDown(KeyCode.Space))
            Dash(direction);
        else
            Move(direction);
    }

    public void Rotate(float parRotationX, float parRotationY)
    {
        // Pitch is summed with no limit and negated for the camera, so moving the mouse up tilts
        // the view upward.
        currentRotationHead += parRotationY * PlayerVariable.GetRotationSpeed() * Time.deltaTime;
        CameraView.transform.localRotation = Quaternion.Euler(-currentRotationHead, 0, 0);
        transform.rotation *= Quaternion.Euler(0, parRotationX * PlayerVariable.GetRotationSpeed() * Time.deltaTime, 0);
    }

    public override void OnPlayerIdSet(int parPlayerId) { }
}
