/*
 * Drives the lucky box button's badges from RsLuckyBoxMgr. The new badge takes priority and hides
 * the free badge, and the free badge and its effect show only when a free box is available.
 * OnEnable sets the starting state, Update polls the manager each frame and acts only when a
 * cached flag differs, and OnDisable despawns the effect.
 */
using UnityEngine;
using ZenteDex;

public class RsLuckyBoxBtnCtrl : MonoBehaviour {
    public GameObject m_NewRootObj = null;
    public GameObject m_FreeRootObj = null;
    public RsUIEffectHandler m_effect = null;
    private bool m_isActivated = false;
    private bool m_isNew = false;

    private void Awake()
    {
        if(null != m_effect)
        {
            m_effect.effectInfo.SpawnOnlyActive = false;
        }
    }

    private void OnEnable()
    {
        m_isActivated = RsLuckyBoxMgr.Get.IsAvailableFreeLuckyBox;
        m_isNew = RsLuckyBoxMgr.Get.HasNew();
        RsUtil.SetActive(m_NewRootObj, m_isNew);
        // While new is showing, the free root stays hidden even if a free box is available.
        if(m_isNew)
        {
            RsUtil.SetActive(m_FreeRootObj, false);
        }
        else
        {
            if (m_isActivated)
                RsUtil.SetActiveWithTweenPlayer(m_FreeRootObj, true);
            else
                RsUtil.SetActive(m_FreeRootObj, false);
        }
    }

    private void OnDisable()
    {
        if(null != m_effect)
        {
            m_effect.Effect_Despawn();
        }
    }

    private void Update()
    {
        if (m_isNew != RsLuckyBoxMgr.Get.HasNew())
        {
            m_isNew = RsLuckyBoxMgr.Get.HasNew();
            RsUtil.SetActive(m_NewRootObj, m_isNew);
            if (m_isNew)
            {
                RsUtil.SetActive(m_FreeRootObj, false);
                if (null != m_effect)
                {
                    m_effect.Effect_Despawn();
                }
            }
            else
            {
                // Force the free state below to refresh now that new has cleared.
                m_isActivated = !RsLuckyBoxMgr.Get.IsAvailableFreeLuckyBox;
            }
        }

        // While new is showing, free-state changes are not tracked; m_isActivated stays stale
        // until new clears, then it is refreshed.
        if (m_isNew) return;

        // Example: new clears while a free box is available, so m_isActivated was set to false
        // above. This check then sees false against true, shows the free root with its tween and
        // spawns the effect.
        if (m_isActivated != RsLuckyBoxMgr.Get.IsAvailableFreeLuckyBox)
        {
            m_isActivated = RsLuckyBoxMgr.Get.IsAvailableFreeLuckyBox;
            RsUtil.SetActiveWithTweenPlayer(m_FreeRootObj, m_isActivated);

            if (m_isActivated)
            {
                if (null != m_effect)
                {
                    m_effect.Effect_Spawn();
                }
            }
            else
            {
                if (null != m_effect)
                {
                    m_effect.Effect_Despawn();
                }
            }
        }
    }

    public void OnShowLuckyBox() {
        // ShowLuckyBoxGroup is set before Begin, so it is already 1 when the lucky box main mode
        // starts.
        RsLuckyBoxMgr.ShowLuckyBoxGroup = 1;
        RsUIMode.Begin(eRsUIMode.LuckyBox_Main);
    }
}
