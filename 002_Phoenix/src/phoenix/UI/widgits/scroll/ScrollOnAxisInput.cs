/*
 * Moves the sibling Scrollbar from axis input. Each executeFunction call, or each Scroll call,
 * reads the axis for inputId from the InputDetector on the current EventSystem. It then shifts the
 * scrollbar value by one step, scaled by the axis value and speedMultiplier.
 */
using UnityEngine;
using solnerex.core;
using solnerex.core.input.compositeModule.inputDetection;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace phoenix.UI.widgits.scroll
{
    [RequireComponent(typeof(Scrollbar))]
    internal sealed class ScrollOnAxisInput : RegisterGlobalInputFunction
    {
        Scrollbar scrollbar;
        InputDetector inputDetector;
        [SerializeField, Tooltip("Speed multiplier for the scrolling rate with the axis input.")]
        float speedMultiplier = .3f;

        protected override void Start()
        {
            base.Start();
            scrollbar = GetComponent<Scrollbar>();
            inputDetector = GameObjectUtil.GetComponentOrThrow<InputDetector>(EventSystem.current);
        }

        protected override void executeFunction()
        {
            var val = inputDetector.GetAxisValue(inputId);

            // if the axis value is approximately 0, we haven't modified the value so we shouldn't, either.
            if (Mathf.Approximately(val, 0))
            {
                return;
            }

            // With numberOfSteps 5, a step is 1/4 = 0.25. With 0 or 1 steps, meaning continuous, a
            // step is 0.1. An axis value of 1 with the default multiplier of 0.3 gives 0.25 × 0.3
            // = 0.075 per call.
            float minumumStepValue = scrollbar.numberOfSteps > 1 ? 1 / (float)(scrollbar.numberOfSteps - 1) : .1f;
            // For TopToBottom and RightToLeft bars, the change is negated.
            bool invertDirection = (scrollbar.direction == Scrollbar.Direction.TopToBottom) || (scrollbar.direction == Scrollbar.Direction.RightToLeft);
            float direction = minumumStepValue * val * speedMultiplier * (invertDirection ? -1 : 1);
            // Unity's Scrollbar clamps the value to the range 0 to 1.
            scrollbar.value += direction;
        }

        public void Scroll()
        {
            executeFunction();
        }
    }
}
