/*
 * Waits for WebParseJsonConfig to report that parsing has ended. It then sets the static banner,
 * test and screenshot flags from the build parameters and passes the chosen languages to
 * WordsSelectLanguage. If reading those values throws, fixed defaults are used instead. Afterwards
 * EndStartScene either loads the next scene after a delay or destroys this object, depending on
 * the ParserTweeker statics.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ConfigsParser;

[RequireComponent(typeof(ConfigsParser.WebParseJsonConfig))]                                            
[RequireComponent(typeof(WordsSelectLanguage))] 
public class StartParser : MonoBehaviour
{
	const string BUILD_TYPE_TEST = "test";

	[Header("Менять ли следующую сцену по окончании работы парсера:")]
	public bool automaticlyLoadNextScene = false;

	/// <summary>
	/// если true, запускается смартбаннер в новой сцене
	/// </summary>
	private static bool _banner = true;
	public static bool banner {
		get { return _banner; }
		private set { _banner = value; }
	}
	/// <summary>
	/// если true, включает подсветку кнопок для скриншотов
	/// </summary>
	private static bool _screenshot = true;
	public static bool isScreenshot {
		get { return _screenshot; }
		private set { _screenshot = value; }
	}

	private static bool _isTest = true;
	public static bool isTest {
		get { return _isTest; }
		private set { _isTest = value; }
	}

	bool customCodeIsInitialized = false;
	bool parsingIsFinished = false;

	[Header("Удалить префсы после старта (EDITOR ONLY!):")]
	public bool deletePrefs;

	void Start()
	{
		// Everything after this depends on isParseEnd invoking OnParsingFinished.
		ConfigsParser.WebParseJsonConfig.isParseEnd( OnParsingFinished );
	}

	void OnCustomCodeInitialized()
	{
		customCodeIsInitialized = true;

		TryShowStatus();
	}

	void OnParsingFinished()
	{
			ParserTweeker.Log("OnParsingFinished");
		ProjectInfo projInfo = WebParseJsonConfig.GetProjectInfo();
		BuildParams buildParams = WebParseJsonConfig.GetBuildParams();

		// Any exception here, such as a null projInfo, buildParams or build_type, switches to
		// defaults: banner and test on, screenshot off, languages EN and RU.
		try {
			banner = buildParams.hasBanner;
			isTest = buildParams.build_type.Equals( BUILD_TYPE_TEST );
			isScreenshot = buildParams.unlock || buildParams.build_type == "screenshot";

			// Intersect keeps only distinct languages present in both lists, in the order of
			// availableLanguages; for example, available EN, RU, DE with build RU, EN gives EN,
			// RU.
			string[] localLang = projInfo.availableLanguages.Intersect (buildParams.language).ToArray ();
			WordsSelectLanguage.SetWords (localLang);

		} catch ( Exception ) {
			ParserTweeker.LogWarning( "Parser haven't finished work! Some functions may be unavailable!" );
			banner = true;
			isTest = true;
			isScreenshot = false;

			string[] localLang = { "EN" , "RU" };
			WordsSelectLanguage.SetWords (localLang);
		}

		parsingIsFinished = true;

		TryShowStatus();
	}

	/// <summary>
	/// Goes straight to EndStartScene without checking either readiness flag.
	/// </summary>
	void TryShowStatus()
	{
		EndStartScene ();
	}

	void StartShowStatus()
	{
		string[] statusLog = new string[7];
		for( int i=0; i<statusLog.Length; ++i ) {
			statusLog[i] = string.Empty ;
		}
	}

	void ChangeStatus( string statusText , float speed )
	{
	}

	void EndShowStatus()
	{
		EndStartScene();
	}

	void EndStartScene()
	{
		ParserTweeker.Log("EndStartScene");
		// Loading the next scene takes precedence; in that case the destroy flag is checked inside
		// nextScene after the load call.
		if( automaticlyLoadNextScene )
			StartCoroutine( nextScene() );
		else
		if( ParserTweeker._shallDestroy )
			StartCoroutine(ISelfDestroy());
	} // EndStartScene
	
	// Уничтожение объекта через время
	IEnumerator ISelfDestroy()
	{
		// Пауза в секундах
		yield return new WaitForSeconds( ParserTweeker._timeToDestroy );
		Destroy(this.gameObject);
	} // ISelfDestroy

	// Загрузка новой сцены и самоуничтожение объекта
	IEnumerator nextScene()
	{
		yield return new WaitForSeconds( ParserTweeker._timeToLoad );

		// Loads the scene whose build index is one above the current one.
		Application.LoadLevel( Application.loadedLevel + 1 );

		if( ParserTweeker._shallDestroy )
		Destroy(this.gameObject);
	} // nextScene
} // StartParser
