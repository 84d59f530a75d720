/// <summary>
/// College skill identifiers, with explicit values that are not contiguous.
/// </summary>
public enum M_CollegeSkillIndex
{
	Skill_0_BlessItem = 0,
	Skill_3_CreateFourMarch_C = 3,
	Index_5 = 5,
	Skill_12_CreateCrossMarch = 12,
}
