/*
 * Queues file writes by path and performs them on a background thread. Save stores the latest data
 * for a file name, replacing any still-pending data for that name. The worker, started by Init
 * when FEATURE_SAVETHREADING is on, wakes every 100 ms, takes one entry under the lock, encrypts
 * it if asked, writes it and removes it. On application quit the thread is joined once its loop
 * sees the inherited shuttingDown flag.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class SaveThreadManager : Singleton<SaveThreadManager>
{
	// SaveInfoのDict.sizeを32にしとくよ
	public static readonly int DICTS_CAPACITY = 32;

	public class SaveInfo
	{
		public bool needCrypt;
		public string noCryptData;

		public SaveInfo(){}

		public SaveInfo(string noCryptData,bool needCrypt)
		{
			this.noCryptData = noCryptData;
			this.needCrypt = needCrypt;
		}
	};


	/// <summary>
	/// Shared by the caller's thread and the worker; every access goes through lock(sentinel).
	/// </summary>
	volatile Dictionary<string,SaveInfo> saveInfoDicts;
	Thread saveThread;

	volatile int debugCounter;
	volatile UnityEngine.Object sentinel = new UnityEngine.Object();


	public sealed override void Init()
	{
		if(Constants.FEATURE_SAVETHREADING)
		{
			saveInfoDicts = new Dictionary<string, SaveInfo>(DICTS_CAPACITY);

			saveThread = new Thread(SavingThreadFunc);
			saveThread.Start();
		}
	}

	/// <summary>
	/// Requires Init to have created the dictionary, which happens only with FEATURE_SAVETHREADING
	/// on.
	/// </summary>
	public void Save(string fileName,string noCryptJsonData,bool needCrypt)
	{
		lock(sentinel)
		{
			var tmp = new SaveInfo(noCryptJsonData,needCrypt);

			// The last save wins: two saves of one file before the worker runs write only the
			// second data.
			if(saveInfoDicts.ContainsKey(fileName))
			{
				saveInfoDicts[fileName] = tmp;
			}
			else
			{
				saveInfoDicts.Add(fileName,tmp);
			}
		}
	}

	void SavingThreadFunc()
	{
		while(!shuttingDown)
		{
			
			// lockしとく。writeしてる途中に触られると困るのでね・・・
			lock(sentinel)
			{
				if(saveInfoDicts.Count > 0)
				{
					string removeKey = string.Empty;
					// The loop takes just the first key and breaks, so one file is written per
					// cycle. The key is removed after the enumeration ends, not during it.
					foreach(string k in saveInfoDicts.Keys)
					{
						var tmp = saveInfoDicts[k];

						var cryptData = tmp.noCryptData;
						if(tmp.needCrypt)
						{
							cryptData = CEncrypt.EncryptString(tmp.noCryptData, "YOUR_ENCRYPT_KEY");
						}
						
						removeKey = k;

						// The write happens while holding the lock, so Save calls block until it
						// finishes. A failed write drops that entry and the thread goes on.
						try
						{
							File.WriteAllText(removeKey,cryptData);
						}
						catch(Exception e)
						{
							Debug.LogWarning("SaveThreadManager/SavingThreadFunc/Exception=[" + e.ToString() + "]");
						}

						break;
					}

					if(removeKey != string.Empty)
					{
						saveInfoDicts.Remove(removeKey);
					}
				}
			}
			// Sleeping outside the lock lets Save calls get in between cycles.
			Thread.Sleep(100);
		}
	}

	public override void OnApplicationQuit ()
	{
		base.OnApplicationQuit ();
		if(saveThread != null)
		{
			// The loop ends on shuttingDown; entries still queued are dropped. (Thread.Abort is not
			// supported on this runtime.)
			saveThread.Join();
			Debug.Log(string.Format("Thread: countSave :OnApplicationQuit ({0})",++this.debugCounter));
		}
	}
}
