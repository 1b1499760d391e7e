/*
 * Reports initialization step 1 to the step logger as soon as this component wakes.
 */
using UnityEngine;

public class GameInitLoggerStep1 : MonoBehaviour {
        public void Awake()
        {
            LStepLoggerManager.Instance.SendStep(1);
        }
}
