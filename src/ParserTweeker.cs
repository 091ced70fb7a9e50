/*
 * Copies the inspector options into static fields on Awake and again every frame, in edit mode
 * too, so StartParser and other classes can read them without a reference. The static Log,
 * LogWarning and LogError helpers write to the Unity console only while the debug flag is on.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(StartParser))]
public class ParserTweeker : MonoBehaviour
{
	[Header("Нужно ли уничтожать?")]
	public bool shallDestroy;

	[Header("Время до самоуничтожения:")]
	public float timeToDestroy = 1F;

	[Header("Нужно логать работу парсера?")]
	public bool shallUseDebug = false;
	/// <summary>
	/// Read by the three log helpers; it stays false until an Awake runs, so earlier messages are
	/// dropped.
	/// </summary>
	public static bool _shallUseDebug = false;

	public static float _timeToDestroy;
	public static bool _shallDestroy;

	[Header("Время до загрузки следующей сцены:")]
	public float timeToLoad = 0.3F;
	public static float _timeToLoad;

	public bool exitIfError = true;
	public static bool _exitIfError;
	public static void LogWarning( string mess ) {
		if( _shallUseDebug )
			Debug.LogWarning( mess );
	} // LogWarning

	public static void LogError( string mess ) {
		if( _shallUseDebug )
			Debug.LogError( mess );
	} // LogError

	public static void Log( string mess ) {
		if( _shallUseDebug )
			Debug.Log( mess );

	} // Log
	void Awake() {
		_shallUseDebug = shallUseDebug;
		_shallDestroy = shallDestroy;
		_timeToDestroy = timeToDestroy;

		_timeToLoad = timeToLoad;

		_exitIfError = exitIfError;
	}

	/// <summary>
	/// Repeating the copy each frame lets inspector edits take effect at once; with several
	/// instances, the last one updated in a frame sets the statics.
	/// </summary>
	void Update() {
		_shallUseDebug = shallUseDebug;
		_shallDestroy = shallDestroy;
		_timeToDestroy = timeToDestroy;

		_timeToLoad = timeToLoad;

		_exitIfError = exitIfError;
	}
} // ParserTweeker
