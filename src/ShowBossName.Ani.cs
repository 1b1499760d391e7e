using UnityEngine;
using DG.Tweening;

public partial class ShowBossName
{
    // Banner: the warning strip opens, the boss name fades in and holds; after aniDuration the banner
    // closes and mCallback runs.
    void DoShowAni()
    {
        if (mSeq != null)
            mSeq.Kill();
        bg.SetActive(true);
        Bosschuxian.SetActive(true);
        Transform banner = Bosschuxian.transform;
        banner.localScale = new Vector3(1, 0, 1);
        Color c = mBossName.color;
        c.a = 0;
        mBossName.color = c;
        mSeq = DOTween.Sequence();
        mSeq.Append(banner.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
        mSeq.Append(mBossName.DOFade(1, 0.5f));
        mSeq.AppendInterval(Mathf.Max(0, aniDuration - 0.8f));
        mSeq.OnComplete(() =>
        {
            mSeq = null;
            bg.SetActive(false);
            Bosschuxian.SetActive(false);
            if (mCallback != null)
                mCallback();
        });
    }
}
