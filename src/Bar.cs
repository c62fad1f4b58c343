using UnityEngine;

/// <summary>
/// Progress bar that starts its Timer and tweens together and tells a receiver when it has
/// finished.
/// </summary>
[AddComponentMenu("Gameplay/Bar")]
[RequireComponent (typeof(Timer))]
public class Bar : MonoBehaviour {
	/// <summary>
	/// Tweens whose tweenGroup equals beginGroup play when the bar starts, and those in endGroup
	/// play when it ends.
	/// </summary>
	public int beginGroup;							// start progress group
	public int endGroup = 1;						// end progress group
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool			_playing;
	Timer 			_timer;
	UITweener[]		_tweeners;	
	Collider[]		_colliders;
	float 			_duration;
	
	// Use this for initialization
	void Awake () {
		_timer = gameObject.GetComponent<Timer>();
		_tweeners = gameObject.GetComponentsInChildren<UITweener>();
		_colliders = gameObject.GetComponentsInChildren<Collider>();
		// disable humanity cost bar timer and disable collider
		_timer.enabled = false;
		Collider(false);
		// Baseline duration, so later duration changes can rescale the tweens in proportion.
		_duration = _timer.duration;
	}
	
	// Play bar progress animation
	void Play(int tweenGroup) {
		// Tweens outside the chosen group are disabled so they cannot keep animating.
		foreach(UITweener tweener in _tweeners) {
			if (tweener.tweenGroup == tweenGroup) {
				tweener.Reset();
				tweener.Play(true);
			} else {
				tweener.enabled = false;
			}
		}
	}
	
	void Collider(bool enabled) {
		foreach (Collider collider in _colliders) {
			collider.enabled = enabled;
		}
	}
	
	void Begin() {
		// Begin is ignored while the bar is playing, so the timer is not restarted.
		if (_playing) {
			return;
		}
			
		if (Mathf.Approximately(_duration, _timer.duration) == false) {
			// Scales the tweens to the new duration, e.g. going from 2s to 3s multiplies each
			// tween duration by 1.5.
			var ratio = _timer.duration / _duration;
			foreach (var tweener in _tweeners) {
				tweener.duration *= ratio;
			}
		}
		
		_duration = _timer.duration;
		
		Play(beginGroup);
		// enable humanity cost bar timer and colider
		_timer.enabled = true;
		Collider(true);
		_playing = true;
	}
	
	/// <summary>
	/// Sets the duration before Begin so that the rescale sees the change.
	/// </summary>
	void BeginWithDuration(float duration) {
		_timer.duration = duration;
		Begin();
	}
	
	void End() {
		Play(endGroup);
		// disable humanity cost bar timer and collider
		_timer.enabled = false;
		Collider(false);
		_playing = false;
		
		if (eventReceiver != null && string.IsNullOrEmpty(callWhenFinished) == false) {
			// Sends the elapsed time; nothing happens if the receiver or method name is missing.
			eventReceiver.SendMessage(callWhenFinished, _timer.PassTime, SendMessageOptions.DontRequireReceiver);
      	}
	}
}
