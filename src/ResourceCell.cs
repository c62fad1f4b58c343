/*
 * Base cell for UIResourceGrid items. The ResourceGridReadReceiver on the same object holds this
 * cell's content. Awake subscribes each button in buttonMessageGroup to HandleButtonSubmit. That
 * handler calls the cell's own OnItemSelect first, then reports the content and button transform
 * to the parent grid. Subclasses draw their content by overriding RefreshValue.
 */
using UnityEngine;

[RequireComponent(typeof(ResourceGridReadReceiver))]
public class ResourceCell : MonoBehaviour
{
    public UIButtonMessage[] buttonMessageGroup;
	
	private UIResourceGrid		_resourceGrid;
	/// <summary>
	/// The parent grid is looked up once and cached, and the search repeats while the result is
	/// null.
	/// </summary>
	protected UIResourceGrid 	_ResourceGrid
	{
		get
		{
			if(_resourceGrid == null)
				_resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
			return _resourceGrid;
		}
	}
	
	
	private ResourceGridReadReceiver 	_resourceGridReadReceiver;
	protected ResourceGridReadReceiver 	_ResourceGridReadReceiver
	{
		get
		{
			if(_resourceGridReadReceiver == null)
				_resourceGridReadReceiver = GetComponent<ResourceGridReadReceiver>();
			return _resourceGridReadReceiver;
		}
	}
	
	
	void Awake()
    {
        foreach (UIButtonMessage buttonMessage in buttonMessageGroup)
        {
            buttonMessage.onSubmit += HandleButtonSubmit;
        }
		// Awake is private, so subclasses hook in through OnAwake, which runs after the buttons
		// are subscribed.
		OnAwake();
    }
	
	protected virtual void OnAwake(){}
	
	protected bool IsSelected
	{
		get { return _ResourceGrid.selection == this.transform; }
	}
	
	public virtual void RefreshValue(){	}
	
	void HandleButtonSubmit (UIButtonMessage buttonMessage)
    {
		OnItemSelect(buttonMessage.transform);
		_ResourceGrid.OnItemSelect(_ResourceGridReadReceiver.content, buttonMessage.transform);
    }
	

	public virtual void OnItemSelect(Transform tran){}
	
	public virtual void OnInactive(){}
	
	public virtual void OnActive(){}
}
