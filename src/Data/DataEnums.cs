/*
 * Enumerations for AI roles, collision volumes (shape, movement, where and in which direction they
 * spawn, what a hit does, whom they hit) and skill properties. Most of them reserve 0 as None, so
 * a field left at its default reads as unset. Two of them are bit sets that are meant to be
 * combined rather than picked singly.
 */
using System;

namespace Data
{
	public enum AIBaseType : int {
		None = 0,
		Support = 1,
		Attack = 2,
		Defence = 3,
		Piggybacking = 4,
	}

	public enum CollisionHitEffectType : int {
		None = 0,
		Damage = 1,
		Buff = 2,
		Debuff = 3,
	}

	public enum CollisionMoveType : int {
		None = 0,
		Still = 1,
		Linearly = 2,
		TrackingTarget = 3,
		TrackingSelf = 4,
		TrackingBone = 5,
	}

	public enum CollisionShapeType : int {
		None = 0,
		Sphere = 1,
		Cone = 2,
		Capsule = 3,
	}

	public enum CollisionSpownDirectionType : int {
		None = 0,
		AssignDirection = 1,
		TargetDirection = 2,
	}

	public enum CollisionSpownOriginType : int {
		None = 0,
		Self = 1,
		Target = 2,
		SelfAndSpown = 3,
		TargetAndSpown = 4,
	}

	public enum CollisionSpownSetType : int {
		None = 0,
		Position = 1,
		DistanceVector = 2,
	}

	public enum CollisionSpownType : int {
		None = 0,
		Normal = 1,
		Fly = 2,
		Placement = 3,
	}

	/// <summary>
	/// Bit set: Self (4) combined with Enemy (1) gives SelfAndEnemy (5), and All (7) holds all
	/// three single flags.
	/// </summary>
	[Flags]
	public enum CollisionTargetType : int {
		None = 0,
		Enemy = 1,
		Ally = 2,
		Self = 4,
		EnemyAndAlly = Enemy | Ally,
		SelfAndEnemy = Self | Enemy,
		SelfAndAlly = Self | Ally,
		All = Enemy | Ally | Self,
	}

	public enum SkillCameraCorrectType : int {
		None = 0,
		ShortRange = 1,
		LongRange = 2,
	}

	public enum SkillDeriveType : int {
		None = 0,
		Rush = 1,
		Combo = 2,
		PhysicsCounter = 3,
		MagicCounter = 4,
	}

	/// <summary>
	/// Effect kinds use the low bits (1 to 8) and target kinds start at 1048576 (1 &lt;&lt; 20), so
	/// one int can hold both groups. For example, AttackSkill | TargetEnemy = 1048577. There is no
	/// zero member.
	/// </summary>
	[Flags]
	public enum SkillFeatureType : int {
		AttackSkill = 1,
		HealSkill = 2,
		BuffSkill = 4,
		DebuffSkill = 8,
		TargetEnemy = 1048576,
		TargetAlly = 2097152,
		TargetSelf = 4194304,
	}

	public enum SkillKindType : int {
		None = 0,
		Normal = 1,
		GroundAttack = 2,
	}

	public enum SkillMoveCorretType : int {
		None = 0,
		Enemy = 1,
		Ally = 2,
		EnemyAndAlly = 3,
		SelectPosition = 4,
	}

	public enum SkillUseType : int {
		None = 0,
		Active = 1,
		Passive = 2,
		ActiveHit = 3,
		PassiveHit = 4,
		ActiveHitBonus = 5,
		PassiveHitBonus = 6,
		Normal = 7,
		Jump = 8,
		Avoidance = 9,
		Dash = 10,
	}
}
