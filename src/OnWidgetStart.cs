/*
 * Declares a step callback; omitting the argument passes step id 0.
 */
using UnityEngine;

public delegate void StepOverDelegate(int nextStepId = 0);
