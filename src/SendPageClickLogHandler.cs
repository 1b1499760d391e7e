/*
 * Logs button clicks against the page they belong to. Start finds the nearest ancestor
 * implementing ILogPage. If AutoSend is set, Start hooks SendLogPage to the button's click. The
 * SDK implementation is created lazily and shared by all handlers, and it supplies the highest
 * normal level index.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DoozyUI;

//日志打点
/// <summary>
/// 发送页面点击日志处理器
/// </summary>
[RequireComponent(typeof(Button))]
public class SendPageClickLogHandler : MonoBehaviour
{
        public string ButtonName;
        public bool AutoSend = true;

        [HideInInspector]
        private Button targetButton;
        private static LSDKInf _sdkInf;
        private static LSDKInf sdkInf
        {
            get
            {
                if (_sdkInf == null)
                {
                    _sdkInf = new LSDKInf_Imply();
                }
                return _sdkInf;
            }
        }

        private ILogPage parentLogPagePanel;

        public void Start()
        {
            Transform t = transform.parent;
            while (t != null && t.GetComponent<ILogPage>() == null)
            {
                t = t.parent;
            }
            // With no ancestor page, nothing is hooked and parentLogPagePanel stays null. A manual
            // SendLogPage call needs this field set.
            if (t != null)
            {
                this.parentLogPagePanel = t.GetComponent<ILogPage>();

                if (AutoSend)
                {
                    GetComponent<Button>().onClick.AddListener(SendLogPage);
                }
            }
        }

        public void SendLogPage()
            {
                // The extra string is the level index, plus the page's extra text after an
                // underscore when that text is non-empty. Level 9 with weapon 5003 gives "9_5003".
                string extralStr = sdkInf.GetGameLevel(true).ToString();


                string logExtral = parentLogPagePanel.getExtralString();
                if (!string.IsNullOrEmpty(logExtral))
                    extralStr += "_" + logExtral;

            LAldenia.Instance.logSender.SendPageLog(false, parentLogPagePanel.getCurPage(),
                    ButtonName, extralStr);
            }
}
