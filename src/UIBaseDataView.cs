/*
 * Base for NGUI scrolling list views that recycle row objects. Rows are built from one asset,
 * loaded from a bundle or taken directly from the Resource component, and move between the cells
 * map (cell index to live row) and the _pool queue. OnStart waits for the asset and for
 * AssetUpdate to finish loading, then measures one sample row to find the pooled rows' resting
 * height. It then subscribes to panel clip changes and DataCollection.DataChanged and calls
 * OnInitView, which subclasses override to lay out cells. The awaked, started and actived flags
 * decide whether enabling restarts setup or only refreshes the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[RequireComponent(typeof(Resource))]
[RequireComponent(typeof(UIDraggablePanel))]
public class UIBaseDataView : MonoBehaviour
{
	public Action ViewCreated;
	public Action ViewChanged;
	public Action ViewSelected;
	public Action<int, Transform> CellChanged;
	public Action<int, int, string> ItemTouched;
	public Action<int, int, string> ItemClicked;
	public Action<int, int, string> ItemSelected;
	public Action<float> DropDownAction;
	protected float poolCenter;
	protected float poolInitCenter;
	protected int updateTimePoint;
	protected Queue<Transform> _pool = new Queue<Transform>();
	/// <summary>
	/// This is -1 while no cells are laid out, and ViewClear restores it.
	/// </summary>
	protected int poolAnchor = -1;
	protected Dictionary<int, Transform> cells = new Dictionary<int, Transform>();
	private GameObject asset;
	protected Transform cachedTransform;
	protected UIDraggablePanel draggablePanel;
	public Resource resource;
	[SerializeField]
	private bool cellRestrict;
	protected bool awaked;
	protected bool started;
	protected bool actived;
	protected bool inited;
	protected bool viewRefresh;
	protected int selectIndex;
	[SerializeField]
	private string dataCollectionName;
	[SerializeField]
	protected MonoBehaviour dataCollectionMono;
	private IDataCollection dataCollection;
	public Transform CachedTransform
	{
		get
		{
			return this.cachedTransform;
		}
	}
	public UIDraggablePanel DraggablePanel
	{
		get
		{
			return this.draggablePanel;
		}
	}
	public int SelectIndex
	{
		get
		{
			return this.selectIndex;
		}
		set
		{
			// Both the old and the new index get a CellChanged call, so a row can redraw its
			// highlight off and on.
			if (this.selectIndex != value)
			{
				int previous = this.selectIndex;
				this.selectIndex = value;
				this.OnCellChange(previous);
				this.OnCellChange(this.selectIndex);
			}
		}
	}
	public virtual Transform Selection
	{
		get
		{
			return null;
		}
	}
	public Transform this[int index]
	{
		get
		{
			return this.cells.ContainsKey(index) ? this.cells[index] : null;
		}
	}
	public List<Transform> cellCollection
	{
		get
		{
			// Returns a new list on each call, so changes to it do not touch cells.
			return new List<Transform>(this.cells.Values);
		}
	}
	public IDataCollection DataCollection
	{
		get
		{
			// The collection is resolved once and cached. With no name set, the serialized
			// MonoBehaviour is used. Otherwise the named type must expose a public static instance
			// property, which FlattenHierarchy also finds on a base class. A failed cast leaves
			// null and is retried on the next read.
			if (this.dataCollection == null)
			{
				if (string.IsNullOrEmpty(this.dataCollectionName))
				{
					this.dataCollection = (this.dataCollectionMono as IDataCollection);
				}
				else
				{
					Type type = Type.GetType(this.dataCollectionName);
					BindingFlags bindingAttr = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
					this.dataCollection = (type.GetProperty("instance", bindingAttr).GetValue(null, null) as IDataCollection);
				}
			}
			return this.dataCollection;
		}
		set
		{
			// Only fills an unresolved collection; once set or resolved, it cannot be replaced.
			if (this.dataCollection == null)
			{
				this.dataCollection = value;
			}
		}
	}
	private void Awake()
	{
		this.updateTimePoint = Singleton<GlobalManager>.instance.dataViewUpdateTimePoint;
		this.cachedTransform = base.transform;
		this.draggablePanel = base.GetComponent<UIDraggablePanel>();
		this.draggablePanel.onDrag += new Func<Vector3, bool>(this.Drag);
		if (this.resource == null)
		{
			this.resource = base.GetComponent<Resource>();
		}
		this.OnAwake();
	}
	protected virtual void OnAwake()
	{
	}
	private void Start()
	{
		// awaked is set only here, so OnEnable, which first runs before Start, leaves the first
		// OnStart to this call.
		this.awaked = true;
		base.StartCoroutine(this.OnStart());
	}
	private void OnDestroy()
	{
		// Before OnStart completes, nothing has been subscribed to DataChanged and no rows belong
		// to the view.
		if (!this.started)
		{
			return;
		}
		// Dynamically loaded rows are destroyed immediately, before the bundle they came from is
		// unloaded.
		if (this.resource.dynamicLoading)
		{
			using (Dictionary<int, Transform>.KeyCollection.Enumerator enumerator = this.cells.Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int cellIndex = enumerator.Current;
					UnityEngine.Object.DestroyImmediate(this.cells[cellIndex].gameObject);
				}
			}
			using (Queue<Transform>.Enumerator poolEnumerator = this._pool.GetEnumerator())
			{
				while (poolEnumerator.MoveNext())
				{
					Transform pooledRow = poolEnumerator.Current;
					UnityEngine.Object.DestroyImmediate(pooledRow.gameObject);
				}
			}
			this.cells.Clear();
			this._pool.Clear();
			this.resource.UnloadBundle();
		}
		this.DataCollection.DataChanged = (Action)Delegate.Remove(this.DataCollection.DataChanged, new Action(this.HandleDataChanged));
	}
	private void OnEnable()
	{
		// If setup is done, only OnActive refreshes. If setup is pending, OnStart runs again,
		// because deactivating the object stops its coroutines.
		if (this.started)
		{
			base.StartCoroutine(this.OnActive());
		}
		else if (this.awaked)
		{
			base.StartCoroutine(this.OnStart());
		}
		// Without a serialized collection, the view is rebuilt on every enable and cleared on
		// every disable.
		if (this.dataCollectionMono == null)
		{
			this.OnInitView();
			this.draggablePanel.enabled = true;
		}
	}
	private void OnDisable()
	{
		if (this.dataCollectionMono == null)
		{
			this.ViewClear();
			this.draggablePanel.enabled = false;
		}
		// This stays true when only the component is disabled, so OnActive will then skip the
		// refresh.
		this.actived = base.gameObject.activeInHierarchy;
	}
	protected virtual IEnumerator OnStart()
	{
		if (this.started)
		{
			yield break;
		}
		if (this.resource.dynamicLoading)
		{
			Resource.Bundle bundle = this.resource.bundle;
			while (!bundle.isDone)
			{
				// Polls once per frame until the bundle finishes.
				yield return 1;
			}
			this.asset = bundle.resource;
		}
		else
		{
			this.asset = (this.resource.resource as GameObject);
		}
		// The pool is empty here, so this instantiates the first row. The row is measured at the
		// origin and then pooled, and its centre height becomes poolInitCenter for
		// ResetPoolPosition.
		Transform cache = this.PoolDequeue();
		cache.name = this.asset.name + ":" + 0;
		Bounds cacheBounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, cache, true, false);
		this.poolInitCenter = cacheBounds.center.y;
		this.PoolEnqueue(cache);
		while (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.waitingLoad != 0)
		{
			yield return 1;
		}
		this.started = true;
		this.actived = true;
		if (this.ViewCreated != null)
		{
			this.ViewCreated();
		}
		this.draggablePanel.panel.onClipRangeChange += new UIPanel.OnClipRangeChange(this.PoolPositionHasChange);
		// Selection is read from the collection before subscribing, so its CellChanged calls come
		// before any data change notice.
		this.SelectIndex = this.DataCollection.selectIndex;
		this.DataCollection.DataChanged = (Action)Delegate.Combine(this.DataCollection.DataChanged, new Action(this.HandleDataChanged));
		this.OnInitView();
		yield break;
	}
	private IEnumerator OnActive()
	{
		if (!this.started || this.actived)
		{
			yield break;
		}
		do
		{
			yield return 1;
		}
		while (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.waitingLoad != 0);
		this.actived = true;
		this.OnInitView();
		yield break;
	}
	protected virtual void OnInitView()
	{
	}
	public void OnItemTouch(UIDataCell item, string message)
	{
		if (this.ItemTouched != null)
		{
			this.ItemTouched(item.CellIndex, this.GetDataIndex(item.CellIndex), message);
		}
	}
	public void OnItemClick(UIDataCell item, string message)
	{
		if (this.ItemClicked != null)
		{
			this.ItemClicked(item.CellIndex, this.GetDataIndex(item.CellIndex), message);
		}
	}
	public virtual void OnItemSelect(UIDataCell item, string message)
	{
		// Reselecting the current index does nothing. ItemSelected fires while selectIndex still
		// holds the old value, and the field is then written directly, so the SelectIndex setter's
		// CellChanged calls do not happen here.
		if (this.dataCollection.selectIndex != item.CellIndex)
		{
			if (this.ItemSelected != null)
			{
				this.ItemSelected(item.CellIndex, this.GetDataIndex(item.CellIndex), message);
			}
			this.selectIndex = item.CellIndex;
			this.DataCollection.selectIndex = this.selectIndex;
			if (this.cellRestrict)
			{
				// Keeps the selected row within the clip area; the selected index must have a live
				// row in cells.
				Bounds constraint = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, this.cells[this.selectIndex], true, false);
				this.draggablePanel.RestrictWithinBounds(constraint, false);
			}
			this.OnViewSelect();
		}
	}
	private void OnViewSelect()
	{
		if (this.ViewSelected != null)
		{
			this.ViewSelected();
		}
	}
	protected void OnCellChange(int index)
	{
		if (index != -1 && this.cells.ContainsKey(index))
		{
			this.OnCellChange(index, this.cells[index]);
		}
	}
	protected void OnCellChange(int index, Transform cell)
	{
		if (this.CellChanged != null)
		{
			this.CellChanged(index, cell);
		}
	}
	protected virtual bool Drag(Vector3 constraint)
	{
		return false;
	}
	protected void HandleDataChanged()
	{
		if (base.enabled && base.gameObject.activeInHierarchy)
		{
			this.OnInitView();
			// At most one ViewChangeLateUpdate is pending, because viewRefresh blocks new ones
			// until it is reset.
			if (this.inited && !this.viewRefresh)
			{
				this.viewRefresh = true;
				this.StartCoroutine(this.ViewChangeLateUpdate());
			}
		}
	}
	protected virtual IEnumerator ViewChangeLateUpdate()
	{
		yield return 1;
		yield break;
	}
	protected void OnViewChange()
	{
		if (this.ViewChanged != null)
		{
			this.ViewChanged();
		}
	}
	public virtual int GetDataIndex(int cellIndex)
	{
		return cellIndex;
	}
	public object GetViewDataAt(int cellIndex)
	{
		int dataIndex = this.GetDataIndex(cellIndex);
		return this.DataCollection.GetDataValueAt(dataIndex);
	}
	protected Transform PoolDequeue()
	{
		Transform row = null;
		if (this._pool.Count == 0)
		{
			// A new row is parented under this view, its sprites refresh their atlases, and its
			// UIDataCell is pointed back at this view; pooled rows skip all of this.
			row = Resource.LoadGameObject(this.asset, base.gameObject, false).transform;
			UISprite[] sprites = row.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < sprites.Length; i++)
			{
				UISprite sprite = sprites[i];
				sprite.UpdateAtlas();
			}
			UIDataCell dataCell = row.GetComponent<UIDataCell>();
			if (dataCell != null)
			{
				dataCell.DataView = this;
			}
		}
		else
		{
			row = this._pool.Dequeue();
		}
		// Pooled rows were hidden by a zero scale and moved, so every row handed out is reset to
		// identity at the origin.
		row.localScale = Vector3.one;
		row.localRotation = Quaternion.identity;
		row.localPosition = Vector3.zero;
		return row;
	}
	protected void PoolEnqueue(Transform cache)
	{
		// Contains is a linear scan that keeps a row from being queued twice.
		if (!this._pool.Contains(cache))
		{
			Vector3 localScale = cache.localScale;
			// Hides the row by scaling x and y to zero, then sets its local y to 0 while x and z
			// stay.
			cache.localScale = new Vector3(0f, 0f, 1f);
			cache.localPosition -= new Vector3(0f, cache.localPosition.y);
			cache.name += "(cache)";
			this._pool.Enqueue(cache);
		}
	}
	protected void ResetPoolPosition()
	{
		using (Queue<Transform>.Enumerator enumerator = this._pool.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform pooledRow = enumerator.Current;
				// Moves only y to poolInitCenter; e.g. y 0 and poolInitCenter -40 give y -40.
				pooledRow.localPosition += new Vector3(0f, this.poolInitCenter - pooledRow.localPosition.y);
			}
		}
	}
	protected virtual void PoolPositionHasChange(Vector4 panelClipRange)
	{
	}
	protected virtual void ResetPoolCells()
	{
		using (Dictionary<int, Transform>.ValueCollection.Enumerator enumerator = this.cells.Values.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Transform cell = enumerator.Current;
				// Leaves cells filled; ViewClear clears the map after this.
				this.PoolEnqueue(cell);
			}
		}
	}
	public void ViewClear()
	{
		if (this.draggablePanel != null)
		{
			this.draggablePanel.DisableSpring(false);
		}
		this.ResetPoolCells();
		this.ResetPoolPosition();
		this.cells.Clear();
		this.poolAnchor = -1;
		this.poolCenter = 0f;
		this.inited = false;
		this.viewRefresh = false;
		// This also stops a pending OnStart, OnActive or ViewChangeLateUpdate.
		base.StopAllCoroutines();
		this.OnViewClear();
	}
	protected virtual void OnViewClear()
	{
	}
	public void ViewReset()
	{
		this.ViewClear();
		this.OnInitView();
	}
	protected virtual string GetAssetName()
	{
		return this.asset.name;
	}
	public void RestToTop(float distance)
	{
		if (this.ContainsZero())
		{
			Transform firstRow = this.cells[0];
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, firstRow, true, false);
			// clipRange holds the centre in x, y and the size in z, w, so this is the panel's top
			// edge; e.g. y 0 and w 400 give 200.
			float clipTop = this.draggablePanel.panel.clipRange.y + this.draggablePanel.panel.clipRange.w * 0.5f;
			if (bounds.max.y < clipTop)
			{
				this.draggablePanel.DisableSpring(false);
				this.draggablePanel.ResetMoveFlag();
				// Moves the content so the first row's top lands distance below the top edge; with
				// top 200, row top 150 and distance 10, it moves up 40.
				this.draggablePanel.MoveRelative(new Vector3(0f, clipTop - bounds.max.y - distance));
				this.OnRestToTop();
			}
		}
	}
	protected virtual void OnRestToTop()
	{
	}
	public float IsDragToHead()
	{
		if (this.ContainsZero())
		{
			Transform firstRow = this.cells[0];
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, firstRow, true, false);
			float clipTop = this.draggablePanel.panel.clipRange.y + this.draggablePanel.panel.clipRange.w * 0.5f;
			// Positive when the first row's top is above the panel top; returns 1 when row 0 is
			// not live.
			return bounds.max.y - clipTop;
		}
		return 1f;
	}
	public bool ContainsZero()
	{
		return this.cells.Count > 0 && this.cells.ContainsKey(0);
	}
	public void UpdateHeader(Transform trans)
	{
		trans.parent = this.cachedTransform;
		trans.localScale = Vector3.one;
		trans.localRotation = Quaternion.identity;
		trans.localPosition = Vector3.zero;
		if (this.ContainsZero())
		{
			Transform firstRow = this.cells[0];
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, firstRow, true, false);
			Bounds headerBounds = NGUIMath.CalculateRelativeWidgetBounds(this.cachedTransform, trans, true, false);
			// Both bounds are taken with the header at the origin, so this offset puts the
			// header's bottom on the first row's top.
			trans.localPosition = new Vector3(0f, bounds.max.y - headerBounds.min.y);
		}
	}
}
