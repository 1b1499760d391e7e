/*
 * Animates a Text from one integer to another. InitCombatValueChangeAni sets a step of one
 * sixtieth of the difference, for example 2 when going from 0 to 120. Update then adds that step,
 * clamps at the target and shows the value cut down to an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberChageAniCpnt : MonoBehaviour {
		private int FrameCount=60;
        private Text numberText;
        private float time;
		private float dataFrom;
		private float dataTo;
		private float delt;
        public void Awake()
        {
            numberText = GetComponent<Text>();
        }
        public  void Update()
        {
            DoCombatValueChangeAni();
        }
       
        public void InitCombatValueChangeAni(int from, int to)
        {
            dataFrom = from;
            dataTo = to;

            delt = (dataTo - dataFrom) / FrameCount;

			// Equal values would give a zero step, which means idle, so 1 is used instead. With
			// from = to = 5, the next step makes 6, which is clamped to 5 and finishes at once.
			if(delt == 0)
				delt = 1;
        }

        public void DoCombatValueChangeAni()
        {
            if (delt != 0)
            {
                time += Time.deltaTime;
                // time is reset only when the target is reached, so once 0.1 s has built up, a
                // step happens every frame.
                if (time < 0.1f)
                    return;
                dataFrom += delt;
                if (delt > 0)
                {
                    if (dataFrom > dataTo)
                        dataFrom = dataTo;
                }
                else
                {
                    if (dataFrom < dataTo)
                        dataFrom = dataTo;
                }
                numberText.text = ((int)dataFrom).ToString();

                //如果到达目标值，则数据归0
                if (dataFrom == dataTo)
                {
                    delt = 0;
                    time = 0;
                    Singleton<sdUICharacter>.Instance.playerScore = 0;
               }
            }
        }
    }
