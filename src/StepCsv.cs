/*
 * Holds one guide-step row. CompareTo sorts rows by guideId, then stepId, both ascending, and
 * StepCsvManager keys the rows by int with field index 1.
 */
using System;

public class StepCsv : IComparable<StepCsv> {
    public int id;
    public int guideId;
    public int stepId;
    public string instruction;
    public string param1;
    public string param2;
    public string param3;
    public string sceneName;

    public int CompareTo(StepCsv other) {
        if (this.guideId == other.guideId) {
            // For example, the same guide with steps 5 and 3 gives 2, so step 5 sorts after step
            // 3.
            return this.stepId - other.stepId;
        }
        return this.guideId - other.guideId;
    }
}

public class StepCsvManager : CollectionSingleton<StepCsvManager, StepCsv, int> {
    protected override int indexerFieldID {
        get { return 1; }
    }
}
