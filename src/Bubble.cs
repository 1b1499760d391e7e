using UnityEngine;

// A floating damage number over a hurt actor; the hero's own carries its sign before the digits.
public class Bubble
{
    public enum BubbleType { eBT_BaseHurt, eBT_SkillHurt, eBT_PetHurt, eBT_CriticalBaseHurt, eBT_CriticalSkillHurt, eBT_SelfHurt, eBT_Miss, eBT_Dodge }

    public static void Show(sdGameActor target, int damage, bool critical)
    {
        bool self = target.actorType == ActorType.AT_Player;
        BubbleType type = self ? BubbleType.eBT_SelfHurt : target.actorType == ActorType.AT_Pet ? BubbleType.eBT_PetHurt
            : critical ? BubbleType.eBT_CriticalSkillHurt : BubbleType.eBT_SkillHurt;
        BubbleManager.Show(target.transform.position + Vector3.up * 2f, damage > 0 ? (self ? "-" : "") + damage : string.Empty, damage > 0 ? type : BubbleType.eBT_Miss, self);
    }
}
