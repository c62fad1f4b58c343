/*
 * Loads InteractionAdventure records keyed by uint and, once all are loaded, collects their
 * distinct nonzero task ids so that ContainsTask can tell whether a task belongs to an adventure.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractionAdventureModel : CollectionSingleton<InteractionAdventureModel, InteractionAdventure, uint> {

    private List<int> m_TaskIds = new List<int>();

    protected override int indexerFieldID {
        get {
            return 1;
        }
    }

    // 在所有的奇遇数据数据都加载完毕后执行
    protected override void AllInformationHanlder() {
        foreach (KeyValuePair<uint, InteractionAdventure> values in _informations) {
            int taskId = values.Value.m_taskID;
            // Zero means no task and is skipped; repeated ids are stored once.
            if (taskId != 0 && !m_TaskIds.Contains(taskId)) {
                m_TaskIds.Add(taskId);
            }
        }
    }

    // 是否包含任务Id，是则为奇遇类型
    public bool ContainsTask(int taskId) {
        return m_TaskIds.Contains(taskId);
    }
}
