/*
 * Walks an ordered list of steps, either one step forward or forward to the step that a pressed
 * button label maps to. stepActual indexes the current step. stepWithButtons remembers the last
 * step that offered buttons, so a later press is looked up in that step's buttonsToSteps.
 * stepWithInfoText records the last step that had info text. Reset returns all three indexes to -1
 * before a new run, and hasButtons is called with tag whenever a step with buttons is reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public class SekvwncniAutomat<T>
    {
        public delegate bool Compare(T t1, T t2);
        public delegate void Quarira(object owner, OneStepBase<T> t);
        public object tag;
        /// <summary>
        /// pokud je null, bere se == 
        /// </summary>
        public Compare findStep;
        public Quarira hasButtons;

        public Quarira hasInfoText;

        public List<OneStepBase<T>> steps;
        public void Reset()
        {
            stepActual = -1;
            stepWithButtons = -1;
            stepWithInfoText = -1;
        }

        public int stepActual = -1;
        public int stepWithButtons = -1;
        public int stepWithInfoText = -1;
        /// <summary>
        /// if true returns otherwise end of tree
        /// </summary>
        /// <param name="buttonStr">if is null do not press ani buttons - only next step</param>
        /// <returns>if true returns otherwise end of tree</returns>
        public bool FindNextStep(string buttonStr)
        {
            T buttonPressStep = default(T);
            // A label missing from buttonsToSteps throws inside the try, falls back to default(T),
            // and so gives a plain one-step advance.
            if (stepWithButtons >= 0 && buttonStr != null)
            {
                try
                {
                    buttonPressStep = steps[stepWithButtons].buttonsToSteps[buttonStr];
                }
                catch
                {
                    buttonPressStep = default(T);
                }
            }
            // default(T) means that no button applies, so a button mapped to a step whose value
            // equals default(T) acts like a plain advance.
            if (buttonPressStep.Equals(default(T)))
            {
                // After Reset the first call moves from -1 to 0; on the last step it returns false
                // and leaves stepActual where it is.
                if (stepActual < steps.Count - 1)
                {
                    stepActual++;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // The search starts at the current step and only moves forward; with step values
                // [A,B,C,D], stepActual 1 and a press mapped to D, it checks 1, 2 and 3 and stops
                // at 3.
                while (stepActual < steps.Count)
                {
                    if (findStep == null)
                    {
                        if (steps[stepActual].step.Equals(buttonPressStep))
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (findStep(steps[stepActual].step, buttonPressStep))
                        {
                            break;
                        }
                    }
                    stepActual++;
                }
                // If the target is behind or absent, stepActual ends at steps.Count and stays
                // there.
                if (stepActual > steps.Count - 1) return false;
            }
            if (steps[stepActual].infoText != null)
            {
                stepWithInfoText = stepActual;
            }
            // stepWithButtons changes only when hasButtons is set, so without that callback button
            // labels are never looked up.
            if (steps[stepActual].buttons != null && hasButtons != null)
            {
                stepWithButtons = stepActual;
                hasButtons(tag, steps[stepActual]);
            }
            return true;
        }
    }

    public class OneStepBase<T>
    {
        public T step;
        public string[] buttons;
        public string infoText;
        public object tag;
        public Dictionary<string, T> buttonsToSteps;
    }
}
