/*
 * Scrolling data view that lays out cells of varying size in lines, recycles cell objects through
 * one pool per prefab, and keeps live only the cells near the clip area. OnStart loads the prefabs
 * and calls OnInitView, which runs UpdateCells; Drag and ViewChangeLateUpdate run it again. Each
 * cell's measured placement is stored once and reused, so later passes only restore, extend or
 * trim the live lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;

public class UIExtendDataView : UIBaseDataView
{
	[SerializeField]
	private Resource[] m_Resources;
	/// <summary>
	/// Maps a cell index to an asset index that chooses that cell's prefab; when it is unset, every
	/// cell uses asset 0.
	/// </summary>
	public Func<int, int> OnResourceHandler;

	[SerializeField]
	private float m_PaddingY;
	[SerializeField]
	private float m_PaddingX;

	private List<Queue<Transform>> m_Pools = new List<Queue<Transform>>();
	private List<GameObject> m_Assets = new List<GameObject>();

	private LayoutType m_LayoutType;

	/// <summary>
	/// Asset index each object was first dequeued for; PoolEnqueueByCellIndex returns the object to
	/// that pool.
	/// </summary>
	private Dictionary<Transform, int> m_CellsAssetIndex = new Dictionary<Transform, int>();
	/// <summary>
	/// Measured placement per cell index, kept after the object is pooled so it can be restored
	/// without measuring again.
	/// </summary>
	private Dictionary<int, CellInfo> m_CellInfos = new Dictionary<int, CellInfo>();
	private List<LineInfo> m_LineInfos = new List<LineInfo>();

	private float m_AnchorX, m_AnchorY;

	/// <summary>
	/// Range of live lines; m_MaxLineIndex of -1 means nothing is laid out, which makes the next
	/// UpdateCells a first layout.
	/// </summary>
	private int m_MaxLineIndex = -1,
				m_MinLineIndex = 0,
				m_ViewCount = 0;

	/// <summary>
	/// Panel position and clip range that a first layout restores; OnAwake and OnRestToTop capture
	/// them.
	/// </summary>
	private Vector3 m_DragLocationPos;
	private Vector4 m_ClipParam;

	private bool m_IsDataTypeChanged = false;

	protected override void OnAwake()
	{
		m_DragLocationPos = draggablePanel.transform.localPosition;
		m_ClipParam = GetComponent<UIPanel>().clipRange;
	}

	protected override IEnumerator OnStart()
	{
		if (started)
			yield break;

		Singleton<LogManager>.instance.DebugLog("UIExtendDataView OnStart 1 " + m_Resources.Length);
		if (m_Resources.Length == 0)
		{
			m_Resources = new Resource[] { resource };
		}
		Singleton<LogManager>.instance.DebugLog("UIExtendDataView OnStart 2 " + m_Resources.Length);
		m_Assets.Clear();
		m_Pools.Clear();
		for (int n = 0; n < m_Resources.Length; n++)
		{
			Resource r = m_Resources[n];
			GameObject asset;
			if (r.dynamicLoading)
			{
				var bundle = r.bundle;
				while (!bundle.isDone)
				{
					yield return 1;
				}
				asset = bundle.resource as GameObject;
			}
			else
			{
				asset = r.resource as GameObject;
			}
			m_Assets.Add(asset);
			m_Pools.Add(new Queue<Transform>());
			// Creates one instance up front to measure its vertical center for poolInitCenter,
			// then parks it in the pool; the last resource's center is the one that remains.
			var cache = PoolDequeueByAssetIndex(n);
			cache.name = asset.name + ":" + 0;
			var cacheBounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cache);
			poolInitCenter = cacheBounds.center.y;
			PoolEnqueueByAssetIndex(cache, n);
		}
		Singleton<LogManager>.instance.DebugLog("....................Resources Length :" + m_Resources.Length + "    m_Assets:" + m_Assets.Count);

		while (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.waitingLoad != 0)
		{
			yield return 1;
		}


		started = true;
		actived = true;

		if (ViewCreated != null)
			ViewCreated();
		draggablePanel.panel.onClipRangeChange += PoolPositionHasChange;
		SelectIndex = DataCollection.selectIndex;
		DataCollection.DataChanged = (Action)Delegate.Combine(DataCollection.DataChanged, new Action(HandleDataChanged));
		OnInitView();
	}

	protected override void OnInitView()
	{
		if (inited || !started || !actived || m_Assets == null || m_Assets.Count == 0 || DataCollection == null)
			return;
		// A panel scale x of 1 selects Horizontal, which stacks cells down columns added to the
		// right; anything else selects Vertical, which fills rows left to right added downward.
		m_LayoutType = (Mathf.Approximately(draggablePanel.scale.x, 1)) ? LayoutType.Horizontal : LayoutType.Vertical;
		m_ViewCount = DataCollection.capacity;
		m_AnchorX = draggablePanel.panel.clipRange.x - draggablePanel.panel.clipRange.z * 0.5f;
		m_AnchorY = draggablePanel.panel.clipRange.y + draggablePanel.panel.clipRange.w * 0.5f;
		ResetPoolPosition();
		UpdateCells();
		draggablePanel.calculatedBounds = false;
		inited = true;
	}
	private string GetAssetNameByCellIndex(int cellIndex)
	{
		Singleton<LogManager>.instance.DebugLog("GetAssetNameByCellIndex   m_Assets.Count:" + m_Assets.Count);
		int assetIndex = GetAssetIndex(cellIndex);
		return m_Assets[assetIndex].name;
	}

	private Transform CreateCell(int index)
	{
		Singleton<LogManager>.instance.DebugLog("CreateCell:" + index);
		Transform cache = PoolDequeueByCellIndex(index);
		cache.name = GetAssetNameByCellIndex(index) + ":" + index;
		cells.Add(index, cache);

		OnCellChange(index, cache);
		return cache;
	}

	private int GetAssetIndex(int cellIndex)
	{
		Singleton<LogManager>.instance.DebugLog("GetAssetIndex:" + cellIndex);
		if (OnResourceHandler != null)
		{
			return OnResourceHandler(cellIndex);
		}

		return 0;
	}

	private Transform PoolDequeueByAssetIndex(int assetIndex)
	{
		Singleton<LogManager>.instance.DebugLog("PoolDequeueByAssetIndex:" + assetIndex + " m_Assets count:" + m_Assets.Count);
		GameObject asset = m_Assets[assetIndex];
		Queue<Transform> pool = m_Pools[assetIndex];
		Transform cache = null;
		if (pool.Count == 0)
		{
			cache = Resource.LoadGameObject(asset, gameObject).transform;

            UISprite[] Sprites = cache.GetComponentsInChildren<UISprite>();
            foreach (UISprite existsprite in Sprites)
            {
                existsprite.UpdateAtlas();
            }

			UIDataCell item = cache.GetComponent<UIDataCell>();
			if (item != null)
			{
				item.DataView = this;
			}
		}
		else
		{
			cache = pool.Dequeue();
		}
		cache.localScale = Vector3.one;
		cache.localRotation = Quaternion.identity;
		cache.localPosition = Vector3.zero;
		if (!m_CellsAssetIndex.ContainsKey(cache))
		{
			m_CellsAssetIndex.Add(cache, assetIndex);
		}

		return cache;
	}

	private Transform PoolDequeueByCellIndex(int cellIndex)
	{
		int assetIndex = GetAssetIndex(cellIndex);

		return PoolDequeueByAssetIndex(assetIndex);
	}

	private void PoolEnqueueByCellIndex(Transform cache)
	{
		int assetIndex = m_CellsAssetIndex[cache];
		PoolEnqueueByAssetIndex(cache, assetIndex);
	}

	private void PoolEnqueueByAssetIndex(Transform cache, int assetIndex)
	{
		Queue<Transform> pool = m_Pools[assetIndex];
		// Skips objects already queued so that none is handed out twice; queued objects are hidden
		// by zero x and y scale and moved to y 0.
		if (!pool.Contains(cache))
		{
			Vector3 oldScale = cache.localScale;
			cache.localScale = new Vector3(0f, 0f, 1f);
			cache.localPosition -= new Vector3(0f, cache.localPosition.y);
			cache.name = cache.name + "(cache)";
			pool.Enqueue(cache);
		}
	}

	/// <summary>
	/// Always maps the index to the object, but records placement only the first time, so a
	/// measured cell keeps its position and line.
	/// </summary>
	private void AddToCells(int index, Transform cell, Bounds bounds, int curLine)
	{
		if (!cells.ContainsKey(index))
		{

			cells.Add(index, cell);

		}

		else
		{

			cells[index] = cell;

		}
		if (!m_CellInfos.ContainsKey(index))
		{
			CellInfo cellInfo = new CellInfo();
			cellInfo.m_Location = cell.localPosition;
			cellInfo.m_RelativeBounds = bounds;
			cellInfo.m_LineIndex = curLine;
			m_CellInfos.Add(index, cellInfo);
		}
	}
	private class CellInfo
	{
		public Vector3 m_Location;
		public Bounds m_RelativeBounds;
		public int  m_LineIndex;
	}
	/// <summary>
	/// Cell index range of one line; m_MinY holds its far edge, which is the lowest bottom y of a
	/// row in Vertical layout or the rightmost x of a column in Horizontal layout.
	/// </summary>
	private class LineInfo
	{
		public int m_MinIndex;
		public int m_MaxIndex;
		public float m_MinY;
	}
	/// <summary>
	/// Drops a line only when its first cell is live and out of view, pooling all of its live
	/// cells; the other cells in the line are not checked.
	/// </summary>
	private bool RemoveLine(int line)
	{
		int firstIndex = m_LineInfos[line].m_MinIndex;
		int lastIndex = m_LineInfos[line].m_MaxIndex;
		if (cells.ContainsKey(firstIndex) && !draggablePanel.panel.IsVisible(cells[firstIndex]))
		{
			for (int n = firstIndex; n <= lastIndex; n++)
			{
				if (cells.ContainsKey(n))
				{
					PoolEnqueueByCellIndex(cells[n]);
					cells.Remove(n);
				}
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Lays out forward from the last known line, refills back to the first live line, then extends
	/// backward toward index 0, pooling cells that leave the view and dropping lines that have
	/// scrolled out.
	/// </summary>
	private void UpdateCells()
	{
		if (m_ViewCount == 0)
		{
			ResetPoolPosition();
			return;
		}

		float x = 0,y = 0;
		int lineIndex = 0, curIndex = 0;
		int startIndex = -1;

        // A first layout restores the saved panel state and starts at the clip's top-left;
        // otherwise the walk resumes after the last cell of the last line.
        bool bNeedSetPos = m_MaxLineIndex == -1;

		Transform cell;
		CellInfo endCellInfo = null;
		Bounds b;
		bool isLinesChanged = false;
		int oldMaxLineIndex = m_MaxLineIndex;
		if (bNeedSetPos)
		{
			draggablePanel.transform.localPosition = m_DragLocationPos;
			draggablePanel.panel.clipRange = m_ClipParam;
			x = m_AnchorX;
			y = draggablePanel.panel.clipRange.y + draggablePanel.panel.clipRange.w * 0.5f;
			startIndex = -1;
		}
		else
		{
			curIndex = m_LineInfos[m_MaxLineIndex].m_MaxIndex;
			endCellInfo = m_CellInfos[curIndex];
			startIndex = curIndex;
		}
		// On a first layout, cells out of view are pooled but the walk goes on until a visible
		// cell opens a new line; after that, the first out-of-view cell ends the walk.
		bool stop = bNeedSetPos;
		while (++startIndex < m_ViewCount)
		{
			if (cells.ContainsKey(startIndex))
			{
				cell = cells[startIndex];
			}
			else
			{
				cell = CreateCell(startIndex);
			}
			if (m_CellInfos.ContainsKey(startIndex))
			{
				cell.localPosition = m_CellInfos[startIndex].m_Location;
			}
			else
			{
				b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cell);
				if (m_LayoutType == LayoutType.Vertical)
				{
                    x = (endCellInfo != null) ? endCellInfo.m_RelativeBounds.max.x + m_PaddingX : x;
                    y = (endCellInfo != null) ? endCellInfo.m_RelativeBounds.max.y : y;
				}
				else
				{
					x = (endCellInfo != null) ? endCellInfo.m_RelativeBounds.min.x : x;
					y = (endCellInfo != null) ? endCellInfo.m_RelativeBounds.min.y - m_PaddingY : y;
				}
                lineIndex = (endCellInfo != null) ? endCellInfo.m_LineIndex : -1;
				bool nextLine = true;
				if (endCellInfo != null)
				{
					// Example for Vertical: anchor x -200, clip width 400, cells 100 wide and
					// padding 10 place cells at -200, -90 and 20; the fourth, at 130, gives 130 +
					// 200 + 100 = 430 >= 400, so it opens a new row.
					nextLine = m_LayoutType == LayoutType.Vertical ?
						(x - m_AnchorX + b.size.x >= draggablePanel.panel.clipRange.z) :
						(m_AnchorY - y + b.size.y >= draggablePanel.panel.clipRange.w);
				}
				
				if (nextLine)
				{
					LineInfo line = new LineInfo();
					line.m_MinIndex = startIndex;
					m_LineInfos.Add(line);
					if (m_LayoutType == LayoutType.Vertical)
					{
						x = m_AnchorX;
						// A new row goes back to the left anchor, one padding below the previous
						// row's lowest edge; the 1000 sentinel gives way to the first Math.Min.
						y = (endCellInfo != null) ? m_LineInfos[endCellInfo.m_LineIndex].m_MinY - m_PaddingY : y;
						line.m_MinY = 1000f;
					}
					else
					{
						y = m_AnchorY;
						// A new column goes back to the top anchor, one padding right of the
						// previous column's rightmost edge.
						x = (endCellInfo != null) ? m_LineInfos[endCellInfo.m_LineIndex].m_MinY + m_PaddingX : x;
						line.m_MinY = -1000f;
					}
					
					// lineIndex is -1 before the first cell, so the first line becomes 0.
					lineIndex++;

				}
				// Moves the object so its bounds' left edge sits on x and its top edge on y, then
				// measures again to store the placed bounds.
				cell.localPosition = new Vector3(x - b.min.x, y - b.max.y, 0);
				b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cell);
				AddToCells(startIndex, cell, b, lineIndex);
				m_LineInfos[lineIndex].m_MaxIndex = startIndex;
				m_LineInfos[lineIndex].m_MinY = (m_LayoutType == LayoutType.Vertical) ? ((startIndex == 0) ? b.min.y : Math.Min(b.min.y, m_LineInfos[lineIndex].m_MinY)) : ((startIndex == 0) ? b.max.x : Math.Max(b.max.x, m_LineInfos[lineIndex].m_MinY));
			}

			if (!draggablePanel.panel.IsVisible(cell))
			{
				PoolEnqueueByCellIndex(cells[startIndex]);

				cells.Remove(startIndex);
				if (!stop)
					break;
			}
			else if (endCellInfo != null && m_CellInfos[startIndex].m_LineIndex != endCellInfo.m_LineIndex)
			{
				// A visible cell opening a new line ends a first layout's free walk and tries to
				// drop the oldest live line if it has scrolled out.
				stop = false;
				bool bSuccess = RemoveLine(m_MinLineIndex);
				if (bSuccess)
				{
					m_MinLineIndex++;
					isLinesChanged = true;
				}
			}
			m_MaxLineIndex = Math.Max(oldMaxLineIndex, m_CellInfos[startIndex].m_LineIndex);
			endCellInfo = m_CellInfos[startIndex];
		}
		if (curIndex > m_CellInfos.Count - 1)
		{
			return;
		}
		endCellInfo = m_CellInfos[curIndex];
		startIndex = curIndex;
		// Gives every cell from the old end back to the first live line an object at its stored
		// position.
		for (; startIndex >= m_LineInfos[m_MinLineIndex].m_MinIndex; startIndex--)
		{
			if (cells.ContainsKey(startIndex))
			{
				cell = cells[startIndex];
			}
			else
			{
				cell = CreateCell(startIndex);
			}
			if (m_CellInfos.ContainsKey(startIndex))
			{
				cell.localPosition = m_CellInfos[startIndex].m_Location;
			}
		}

		// If the forward pass dropped a top line, the backward extension is skipped.
		if (isLinesChanged)
			return;

		int oldMinLineIndex = m_MinLineIndex;
		curIndex = m_LineInfos[m_MinLineIndex].m_MinIndex;
		endCellInfo = m_CellInfos[curIndex];
		startIndex = curIndex;
		// Walks back toward index 0 until a cell is out of view, trying to drop the bottom line
		// whenever a visible cell opens an earlier line; earlier forward passes measured these
		// cells, so their placements are read without a check.
		while (--startIndex >= 0)
		{
			if (cells.ContainsKey(startIndex))
			{
				cell = cells[startIndex];
			}
			else
			{
				cell = CreateCell(startIndex);
			}
			if (m_CellInfos.ContainsKey(startIndex))
			{
				cell.localPosition = m_CellInfos[startIndex].m_Location;
			}
			if (!draggablePanel.panel.IsVisible(cell))
			{
				PoolEnqueueByCellIndex(cells[startIndex]);
				cells.Remove(startIndex);
				m_MinLineIndex = Math.Min(oldMinLineIndex, endCellInfo.m_LineIndex);
				break;
			}
			else if (m_CellInfos[startIndex].m_LineIndex != endCellInfo.m_LineIndex)
			{
				bool bSuccess = RemoveLine(m_MaxLineIndex);
				if (bSuccess)
				{
					m_MaxLineIndex--;
				}
			}
			if (startIndex == 0)
				m_MinLineIndex = m_CellInfos[startIndex].m_LineIndex;

			endCellInfo = m_CellInfos[startIndex];
		}
		if (bNeedSetPos)
			draggablePanel.disableDragIfFit = (cells.Count >= m_ViewCount);
	}

	/// <summary>
	/// Each drag reruns the layout, adding cells that enter the view and pooling those that leave
	/// it.
	/// </summary>
	protected override bool Drag(Vector3 constraint)
	{
		UpdateCells();
		return true;
	}

	/// <summary>
	/// Pools every live object but leaves clearing cells to the caller, then blanks the texture
	/// name of any UIPhoto on each pooled object.
	/// </summary>
	protected override void ResetPoolCells()
	{
        Singleton<LogManager>.instance.DebugLog("ResetPoolCells");
		foreach (var kvp in cells)
		{
			PoolEnqueueByCellIndex(kvp.Value);
		}

        for (int n = 0; n < m_Pools.Count; n++)
        {
            Queue<Transform> pool = m_Pools[n];
            foreach (var queue in pool)
            {
                UIPhoto photo = queue.GetComponentInChildren<UIPhoto>(true);
                if (photo != null)
                {
                    photo.textureName = string.Empty;
                }
            }
        }

	}

	protected override void OnViewClear()
	{
		m_ViewCount = 0;
		m_CellInfos.Clear();
		m_LineInfos.Clear();
		m_MaxLineIndex = -1;
		m_MinLineIndex = 0;
	}

	public void DataTypeChanged()
	{
		m_IsDataTypeChanged = true;
	}

	protected override IEnumerator ViewChangeLateUpdate()
	{
		if (updateTimePoint == 0)
		{
			yield return new WaitForEndOfFrame();
		}
		else
		{
			yield return updateTimePoint;
		}
		if (viewRefresh)
		{
			draggablePanel.DisableSpring();
			if (m_IsDataTypeChanged)
			{
				// Keeps only cell 0's placement and one line holding it; an m_MaxLineIndex of 0
				// makes UpdateCells resume after cell 0 without resetting the panel, so every
				// later cell is measured afresh.
				CellInfo first = null;
				if (m_CellInfos.Count > 0)
				{
					first = m_CellInfos[0];
					m_CellInfos.Clear();
					m_CellInfos.Add(0, first);
					m_MaxLineIndex = 0;
					m_MinLineIndex = 0;
					m_LineInfos.RemoveRange(1, m_LineInfos.Count - 1);
					m_LineInfos[0].m_MaxIndex = 0;
					m_LineInfos[0].m_MinY = (m_LayoutType == LayoutType.Vertical) ? first.m_RelativeBounds.min.y : first.m_RelativeBounds.max.x;
				}
				
				// Everything is pooled and cells is cleared, so every object, cell 0's included,
				// is dequeued again.
				ResetPoolCells();
				ResetPoolPosition();
				
                cells.Clear();
	
				m_IsDataTypeChanged = false;
			}
			else if (DataCollection.capacity < m_ViewCount)
			{
				// Shrinking pools and forgets every index past the new end, then trims the lines
				// after the new last cell's line; for example, going from capacity 10 to 7 clears
				// indices 7 to 9 and makes 6 the last.
				for (int n = DataCollection.capacity; n < m_ViewCount; n++)
				{
					if (m_CellInfos.ContainsKey(n))
					{
						if (cells.ContainsKey(n))
						{
							PoolEnqueueByCellIndex(cells[n]);
							cells.Remove(n);
						}
						m_CellInfos.Remove(n);
					}
				}
				int lastIndex = DataCollection.capacity - 1;
				if (m_CellInfos.ContainsKey(lastIndex))
				{
					CellInfo lastCellInfo = m_CellInfos[lastIndex];
					m_MaxLineIndex = Math.Min(lastCellInfo.m_LineIndex, m_MaxLineIndex);
					m_MinLineIndex = Math.Min(m_MinLineIndex, m_MaxLineIndex);
					m_LineInfos[lastCellInfo.m_LineIndex].m_MaxIndex = lastIndex;
					if (m_LineInfos.Count > lastCellInfo.m_LineIndex + 1)
					{
						m_LineInfos.RemoveRange(lastCellInfo.m_LineIndex + 1, m_LineInfos.Count - lastCellInfo.m_LineIndex - 1);
					}
				}
			}
			// Growth needs no extra step, because UpdateCells resumes after the last laid-out
			// cell.
			m_ViewCount = DataCollection.capacity;

			if (m_ViewCount > 0)
			{
				UpdateCells();
			}
			else
			{
				ViewClear();
			}

			OnViewChange();

			SelectIndex = DataCollection.selectIndex;
			viewRefresh = false;
		}
	}

	protected override void OnRestToTop()
	{
		m_DragLocationPos = draggablePanel.transform.localPosition;
		m_ClipParam = GetComponent<UIPanel>().clipRange;
	}
	public void ResetClipParam()
	{
		m_ClipParam = GetComponent<UIPanel>().clipRange;
	}
}
