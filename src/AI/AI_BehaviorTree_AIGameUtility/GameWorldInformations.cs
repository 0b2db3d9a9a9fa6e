/*
 * Holds a snapshot of the game world for AI code: lists of players, bonuses, projectiles and
 * scores, each entry a plain data class. GameWorldUtils hands over the lists themselves through
 * its getters and setters. Its copy constructor makes a deep copy in which every entry and
 * transform is a new object, so edits to the copy do not reach the source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI_BehaviorTree_AIGameUtility
{
    public enum EBonusType
    {
        Health,
        Speed,
        CooldownGun,
        DamageGun
    }

    public class TransformInformations
    {
        /// <summary>
        /// A new entry starts at the origin with no rotation.
        /// </summary>
        public Vector3 Position = Vector3.zero;
        public Quaternion Rotation = Quaternion.identity;
    }

    public class PlayerInformations
    {
        public int PlayerId;
        public TransformInformations Transform = new TransformInformations();
        public bool IsActive;
    }

    public class ProjectileInformations
    {
        public int PlayerId;
        public TransformInformations Transform = new TransformInformations();
    }

    public class BonusInformations
    {
        public Vector3 Position;
        public EBonusType Type;
    }

    public class ScoreInformations
    {
        public int PlayerId;
        public int NumberKill;
        public int NumberDeath;
    }

    public class GameWorldUtils
    {
        private List<PlayerInformations> PlayerInfosList = new List<PlayerInformations>();
        private List<BonusInformations> BonusInfosList = new List<BonusInformations>();
        private List<ProjectileInformations> ProjectileInfosList = new List<ProjectileInformations>();
        private List<ScoreInformations> ScoreInfosList = new List<ScoreInformations>();

        public GameWorldUtils() { }

        /// <summary>
        /// Vector3 and Quaternion are structs, so assigning them copies the values; only the
        /// classes need new instances. A null list in the source makes ConvertAll throw
        /// NullReferenceException, and a setter given null leaves such a list.
        /// </summary>
        public GameWorldUtils(GameWorldUtils parGameWorldUtils)
        {
            PlayerInfosList = parGameWorldUtils.PlayerInfosList.ConvertAll(parInfos => new PlayerInformations {
                PlayerId = parInfos.PlayerId, Transform = CopyTransform(parInfos.Transform), IsActive = parInfos.IsActive });
            BonusInfosList = parGameWorldUtils.BonusInfosList.ConvertAll(parInfos => new BonusInformations {
                Position = parInfos.Position, Type = parInfos.Type });
            ProjectileInfosList = parGameWorldUtils.ProjectileInfosList.ConvertAll(parInfos => new ProjectileInformations {
                PlayerId = parInfos.PlayerId, Transform = CopyTransform(parInfos.Transform) });
            ScoreInfosList = parGameWorldUtils.ScoreInfosList.ConvertAll(parInfos => new ScoreInformations {
                PlayerId = parInfos.PlayerId, NumberKill = parInfos.NumberKill, NumberDeath = parInfos.NumberDeath });
        }

        private static TransformInformations CopyTransform(TransformInformations parTransform)
        {
            return new TransformInformations { Position = parTransform.Position, Rotation = parTransform.Rotation };
        }

        /// <summary>
        /// Setters keep the caller's list without copying, so later edits by the caller show
        /// through; getters likewise return the live list.
        /// </summary>
        public void SetPlayerInfosList(List<PlayerInformations> parPlayerInfosList) => PlayerInfosList = parPlayerInfosList;
        public void SetBonusInfosList(List<BonusInformations> parBonusInfosList) => BonusInfosList = parBonusInfosList;
        public void SetProjectileInfosList(List<ProjectileInformations> parProjectileInfosList) => ProjectileInfosList = parProjectileInfosList;
        public void SetScoreInfosList(List<ScoreInformations> parScoreInfosList) => ScoreInfosList = parScoreInfosList;

        public List<PlayerInformations> GetPlayerInfosList() => PlayerInfosList;
        public List<BonusInformations> GetBonusInfosList() => BonusInfosList;
        public List<ProjectileInformations> GetProjectileInfosList() => ProjectileInfosList;
        public List<ScoreInformations> GetScoreInfosList() => ScoreInfosList;
    }
}
