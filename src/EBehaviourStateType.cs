/// <summary>
/// Names the behaviour states an actor can be put in.
/// </summary>
public enum EBehaviourStateType
{
    enBST_Skill,
    enBST_Auto_Fight,
    enBST_Model_Active,
    enBST_Path_Away,
    enBST_Path_Walk,
}
