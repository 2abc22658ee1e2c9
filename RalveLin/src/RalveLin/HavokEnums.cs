/*
 * Declares three public enums for collision groups, constraint types and constraint-chain types,
 * each member with an explicit integer value.
 */
namespace RalveLin {
/* Enums */
public enum HavokCollisionGroups_e {
	/* Scene */
	Terrain        = 3,
	Static         = 2,
	Dynamic        = 1,
	/* Other */
	Attachments    = 8,
	Controller     = 4,
	Decoration     = 12,
	Ragdoll        = 7,
	Debris         = 11,
	Foot_IK        = 9,
	/* Custom */
	Custom0        = 27,
	Custom1        = 28,
	Custom2        = 29,
	Custom3        = 30,
	Custom4        = 31
};

public enum HavokConstraintType_e {
	BallAndSocket       = 0,
	Hinge               = 1,
	Ragdoll             = 2,
	StiffSpring         = 3,
	Fixed               = 4,
	Prismatic           = 5,
	Cylindrical         = 6,
	PointToPlane        = 7,
	PointToPath         = 8,
	Pulley              = 9
};
/// <summary>
/// StiffSpring is 1 here but 3 in HavokConstraintType_e, so values don't carry across.
/// </summary>
public enum HavokConstraintChainType_e {
	BallAndSocket       = 0,
	StiffSpring         = 1
};

}
