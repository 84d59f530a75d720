/// <summary>
/// One college skill: which it is, how many pieces charge it and which kind of piece.
/// </summary>
public class M_CollegeSkill
{
	public M_CollegeSkillIndex Index;
	public int NeedCount = 12;
	public Collections Collections;
}
