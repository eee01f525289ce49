/*
 * Animates a single value by sampling an AnimationCurve, either at a time the caller passes or at
 * a time that a coroutine advances each frame. On Awake it uses reflection to put itself into the
 * field named fieldName on the target component. That component can then pull values from it.
 * ResetRuntime and the field initializer store the same marker value in _currentTime. Evaluate
 * uses that value to tell whether any time has been set yet.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class ObvobexInterpolator : MonoBehaviour {

	public Component target;
	public AnimationClip sourceClip;
	public AnimationCurve curve;
	public string fieldName;
	public float interpolationValue;
	private bool _evaluateAutomatically;
	private float _currentTimeLast;
	/// <summary>
	/// EvaluateAutomatically compares this field with 0, so this positive start value lets the
	/// first call start a run.
	/// </summary>
	private float _currentTime = 1.000123E+06F;

	/// <summary>
    /// Unity Overloaded Function. Registers this interpolator on its target.
	/// Garanteed to run before any other Unity built-in method
    /// </summary>
	void Awake()
	{
		if(target==null)
		{
			Debug.Log("Interpolator has no target!");
			return;
		}
		RegisterInterpolator();
	}

	/// <summary>
    /// Reset this instance.
    /// </summary>
	public void Reset()
	{
		// During play, Reset only stops the running animation and leaves the serialized references
		// alone. In the editor it clears them.
		if(Application.isPlaying)
		{
			ResetRuntime();
			return;
		}
		target = null;
		sourceClip = null;
		curve = null;
		fieldName = null;
	}

	/// <summary>
    /// Resets the runtime.
    /// </summary>
	void ResetRuntime()
	{
		StopAllCoroutines();
		_evaluateAutomatically = false;
		_currentTime = 1.000123E+06F;
	}

	/// <summary>
    /// Push target time value (0 to 1) to Evaluate the undelying Unity AnimationCurve you have set.
    /// </summary>
	public float Evaluate(float time)
	{
		if(curve== null)
		{
			return 0;
		}
		// _currentTimeLast, read by GetCurrentTimeForEditor, takes the running time only once
		// _currentTime has left its reset value. It is never set from the time argument.
		if(_currentTime != 1.000123E+06F)
		{
			_currentTimeLast = _currentTime;
		}
		return curve.Evaluate(time);
	}

	/// <summary>
    /// Evaluate Interpolation Curve automatically from first 'time' key to the very last 'time' key.
    /// </summary>
	public float EvaluateAutomatically()
	{
		if(curve == null)
		{
			return 0;
		}
		// A run restarts only when none is active and _currentTime is above 0. After a run ends,
		// _currentTime stays past the last key, so the next call starts the animation over from 0.
		if(!_evaluateAutomatically)
		{
			if (_currentTime > 0)
			{
				StartCoroutine(WorkAuto());
			}
		}
		return Evaluate(_currentTime);
	}

	/// <summary>
    /// Gets the current time for editor.
    /// </summary>
	public float GetCurrentTimeForEditor()
	{
		return _currentTimeLast;
	}

	/// <summary>
    /// Function will run an internal coroutine to inreent current time and evaluate the curve until last available 'time' key
	/// is reached.
    /// </summary>
	IEnumerator WorkAuto()
	{
		_evaluateAutomatically = true;
		_currentTime = 0;
		// The run lasts as long as the time of the curve's last key. A curve with no keys would
		// fail at this index.
		var finishTime = Time.realtimeSinceStartup + curve.keys[curve.keys.Length - 1].time;
		while(Time.realtimeSinceStartup <= finishTime)
		{
			yield return null;
			_currentTime += Time.deltaTime;
		}
		_evaluateAutomatically = false;
	}

	/// <summary>
    /// This optional function will try to set an appropriate callback field in target with this interpolator
    /// </summary>
	void RegisterInterpolator()
	{
		// Both public and private instance fields are searched, and a missing field leaves the
		// target untouched.
		var fieldInfo = target.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if(fieldInfo == null)
		{
			return;
		}
		// Seems this field is exists, lets inject this interpolator to this field
		fieldInfo.SetValue(target, this);
	}
}
