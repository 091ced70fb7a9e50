/*
 * Keeps the parsed config in statics shared across scenes: Awake resets them, Start launches the
 * fetch, and when parsing ends, well or not, each callback given to isParseEnd runs, or it runs at
 * once if given later. A failure's warning carries the fetch error when there is one, else the
 * parse message.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ConfigsParser
{
	[Serializable]
	public class ProjectInfo
	{
		public string[] availableLanguages;
	}

	[Serializable]
	public class BuildParams
	{
		public bool hasBanner;
		public string build_type;
		public bool unlock;
		public string[] language;
	}

	/// <summary>
	/// Fetches the build's config from url and runs the waiting callbacks when parsing ends; a config
	/// that cannot be fetched or read leaves both parts null.
	/// </summary>
	public class WebParseJsonConfig : MonoBehaviour
	{
		[Serializable]
		public class Config
		{
			public ProjectInfo projectInfo;
			public BuildParams buildParams;
		}

		public string url;
		static Config config;
		static bool parseEnd;
		static Action onParseEnd;

		void Awake()
		{
			config=null;
			parseEnd=false;
			onParseEnd=null;
		}

		void Start()
		{
			StartCoroutine(Parse());
		}

		IEnumerator Parse()
		{
			WWW www=new WWW(url);
			yield return www;
			try
			{
				config=JsonUtility.FromJson<Config>(www.text);
			}
			catch(Exception e)
			{
				ParserTweeker.LogWarning("Config not read: "+(www.error ?? e.Message));
			}
			// Set before the callbacks run, so a callback that registers another gets it run at
			// once.
			parseEnd=true;
			if(onParseEnd!=null)
			{
				onParseEnd();
			}
		}

		public static void isParseEnd(Action callback)
		{
			if(parseEnd)
			{
				callback();
			}
			else
			{
				onParseEnd+=callback;
			}
		}

		public static ProjectInfo GetProjectInfo()
		{
			return config==null ? null : config.projectInfo;
		}

		public static BuildParams GetBuildParams()
		{
			return config==null ? null : config.buildParams;
		}
	}
}
