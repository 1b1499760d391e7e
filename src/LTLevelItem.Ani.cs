using UnityEngine;
using DG.Tweening;

public partial class LTLevelItem
{
    // Plays once per level (NewLevelManger flag), only on an unlocked node.
    public void DoUnlockAni()
    {
        if (m_IsButtonValid && Singleton<NewLevelManger>.Instance.IsShowUnlockAni(m_LeveIndex))
            PlayUnlockAni();
    }

    void TestSet()
    {
        PlayUnlockAni();
    }

    // The locked boss image shakes for shakeTime, then fades out while the unlocked node pops in over
    // showTime; clicks wait (isLockBtn) until the flag is saved at the end.
    void PlayUnlockAni()
    {
        Transform icon = bossIcon.transform;
        if (mSeq != null)
        {
            mSeq.Kill();
            ResetBossIcon();
        }
        else
            prePos = icon.localPosition;
        isLockBtn = true;
        LockGO.SetActive(true);
        UnLockGO.SetActive(false);
        UnLockGO.transform.localScale = Vector3.zero;

        const float step = 0.05f;
        int shakes = Mathf.Max(2, Mathf.RoundToInt(shakeTime / step / 2) * 2);
        bossAni = icon.DOLocalMoveX(prePos.x + 10f, step).SetEase(Ease.Linear).SetLoops(shakes, LoopType.Yoyo);
        bossIconAni = bossIcon.DOFade(0, showTime);
        mSeq = DOTween.Sequence();
        mSeq.Append(bossAni);
        mSeq.AppendCallback(() => UnLockGO.SetActive(true));
        mSeq.Append(UnLockGO.transform.DOScale(1, showTime).SetEase(Ease.OutBack));
        mSeq.Join(bossIconAni);
        mSeq.OnComplete(() =>
        {
            mSeq = null;
            LockGO.SetActive(false);
            ResetBossIcon();
            isLockBtn = false;
            Singleton<NewLevelManger>.Instance.SetShowUnlockAni(m_LeveIndex);
        });
    }

    void ResetBossIcon()
    {
        bossIcon.transform.localPosition = prePos;
        Color c = bossIcon.color;
        c.a = 1;
        bossIcon.color = c;
    }
}
