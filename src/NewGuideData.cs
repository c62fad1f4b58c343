using System.Collections.Generic;

/// <summary>
/// Progress of the new-player guide through the step table (StepCsvManager, in guideId then
/// stepId order). The server keeps the step reached: ReSetData asks for it, and each step on is
/// stored back.
/// </summary>
public class NewGuideData : Singleton<NewGuideData>
{
    public delegate void GuideDataCallBack();

    /// <summary>Called once the server has said where the guide stands.</summary>
    public GuideDataCallBack startCallBack;

    private List<StepCsv> _steps = new List<StepCsv>();
    private int _index = -1;

    public void ReSetData()
    {
        _steps = new List<StepCsv>();
        for (int i = 0; i < StepCsvManager.instance.count; i++)
        {
            _steps.Add(StepCsvManager.instance.GetDataValueAt(i));
        }
        _steps.Sort();
        _index = -1;
        startCallBack = null;
        NewGuideNetEvent.instance.GuideGetStepIdReq();
    }

    /// <summary>
    /// Places the guide at the step with this id (0: the first step) and starts it; an id past the
    /// table, as after a finished guide, starts nothing.
    /// </summary>
    public void SetStartStep(int stepId)
    {
        _index = stepId == 0 ? 0 : IndexOfStep(stepId);
        if (_index >= 0 && _index < _steps.Count && startCallBack != null)
        {
            startCallBack();
        }
    }

    /// <summary>
    /// Goes to the step with nextStepId, or to the next one when it is 0. False once the guide
    /// is past its last step.
    /// </summary>
    public bool StepOn(int nextStepId = 0)
    {
        int index = nextStepId == 0 ? _index + 1 : IndexOfStep(nextStepId);
        if (index < 0 || index >= _steps.Count)
        {
            _index = _steps.Count;
            return false;
        }
        _index = index;
        NewGuideNetEvent.instance.GuideSetStepIdReq(_steps[_index].id);
        return true;
    }

    /// <summary>
    /// The current step as instruction, param1, param2, param3, scene name; null outside the
    /// guide.
    /// </summary>
    public string[] GetCurrentInstruction()
    {
        if (_index < 0 || _index >= _steps.Count)
            return null;
        StepCsv step = _steps[_index];
        return new string[] { step.instruction, step.param1, step.param2, step.param3, step.sceneName };
    }

    /// <summary>
    /// Ends the guide and stores its last step as reached.
    /// </summary>
    public void SkipGuide()
    {
        _index = _steps.Count;
        if (_steps.Count > 0)
        {
            NewGuideNetEvent.instance.GuideSetStepIdReq(_steps[_steps.Count - 1].id);
        }
    }

    private int IndexOfStep(int stepId)
    {
        return _steps.FindIndex(step => step.id == stepId);
    }
}
