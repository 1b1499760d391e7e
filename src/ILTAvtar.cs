using UnityEngine;

// Host of an avatar whose parts LT.LTAvtarHelper swaps.
public interface ILTAvtar
{
    void RefreshAvatar();
    void NotifySkinnedMeshChanged(SkinnedMeshRenderer renderer);
    void NotifyStaticMeshChanged(MeshRenderer renderer);
}
