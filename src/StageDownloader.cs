/*
 * Downloads puzzle stage data and keeps it on the device as files under
 * Application.persistentDataPath. Download fetches a remote index with one "date,md5" line per
 * episode and merges the bundled Resources index with the saved Ep.bytes. It then fetches each
 * newer episode archive, checks it against the MD5 and passes it to Decompress. Decompress
 * deserializes every .bytes entry into a StageModel, caches it in mStages and writes it to disk
 * through SaveStage. Get serves stages from that cache and falls back to LoadFile; it relies on
 * Self, which Awake sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using mySerializer;
using Puzzle;
using Puzzle.Model;
using UnityEngine;
using Puzzle.Language;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public class StageDownloader : MonoBehaviour
{
	public static StageDownloader Self;
	
	/// <summary>
	/// Static cache keyed by stage name. Decompress and Get fill it, so it stays valid across
	/// instances.
	/// </summary>
	static Dictionary<string,StageModel> mStages = new Dictionary<string, StageModel>(); 

	public void Decompress(byte[] inData)
	{
        // Makes zip entry names decode as UTF-8 before any entry is read.
        ZipStrings.CodePage = System.Text.Encoding.UTF8.CodePage;  
        Stream inputStream = new MemoryStream(inData);  
        ZipInputStream zipInputStream = new ZipInputStream(inputStream);  
        
        ZipEntry entry;  
        
        while ((entry = zipInputStream.GetNextEntry()) != null)  
        {  
            if (entry.IsFile)  
            {  	  
                string filename  = entry.Name;  
                      // Entries without the .bytes extension are skipped. The key is the entry
                      // name minus that extension.
                      if(filename.EndsWith(".bytes", StringComparison.OrdinalIgnoreCase))  {
                      	
                      	filename = filename.Replace(".bytes", string.Empty);
                      	
                      	MemoryStream memoryStream = new MemoryStream();  
                      	
                      	StreamUtils.Copy(zipInputStream, memoryStream, new byte[4096]); 
                      	// MemoryStream.ToArray still returns the contents after Close, so closing
                      	// first does not lose the data.
                      	memoryStream.Close();
                      	
                      	StageModel stageModel = Serializer.Load<StageModel>(memoryStream.ToArray()) as StageModel;
                      	
                      	mStages[filename] = stageModel;
                      	
                      	if(string.IsNullOrEmpty(stageModel.name_))
                      	{
                      		stageModel.name_ = filename;
                      	}
                      	
                      	// The file name comes from name_, which can differ from the cache key when
                      	// the archive's model already carried a name.
                      	SaveStage(stageModel);
                      }
            }  
        }  
        zipInputStream.Close();
        inputStream.Close();
	}
	
	/// <summary>
	/// Writes the model with BinaryFormatter to persistentDataPath/name_. FileMode.Create
	/// overwrites any existing file, and names that resolve outside the data folder are only
	/// logged.
	/// </summary>
	void SaveStage(StageModel stageModel)
	{
	
		string path = Application.persistentDataPath + "/" + stageModel.name_;
		
		if(!IsInsideDataPath(path))
		{
			Debug.Log("Invalid stage name : " + stageModel.name_);
			return;
		}
		
		FileStream fs = new FileStream(path, FileMode.Create);
		BinaryFormatter bf = new BinaryFormatter();
		bf.Serialize(fs, stageModel);
		fs.Close();
	} 
	 
	/// <summary>
	/// Returns null when the name resolves outside the data folder or no such file exists;
	/// otherwise it deserializes the file written by SaveStage.
	/// </summary>
	StageModel LoadFile(string name)
	{
		
		string path = Application.persistentDataPath + "/" + name;
		
		if(!IsInsideDataPath(path))
		{
			return null;
		}
		
		if(File.Exists(path))
		{
			
			FileStream fileStream = new FileStream(path, FileMode.Open);
            BinaryFormatter f = new BinaryFormatter();
			StageModel stageData = (StageModel) f.Deserialize(fileStream);
			fileStream.Close();
			
			return stageData;
		}
		
		
		return null;
	}
	
	/// <summary>
	/// Adds a trailing separator so a sibling folder cannot pass as a prefix: with base "/data",
	/// "/data2/x" fails. A name like "../x" resolves to "/x" and also fails.
	/// </summary>
	private static bool IsInsideDataPath(string path)
	{
		string basePath = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(path);
		return fullPath.StartsWith(basePath, StringComparison.Ordinal);
	}
	
	public void StartDownload()
	{
		StartCoroutine(Download());
	}
	
	/// <summary>
	/// Each way this coroutine ends calls NewTitle.Self.OnDownloadFinish, so the title screen is
	/// always released.
	/// </summary>
	IEnumerator Download()
	{
		NewTitle.Self.SetDownloadText(ScriptManager.Inst.GetTextWithScriptID(100023));
		string url = string.Empty;
		
		string serverUrl = string.Empty;
		
		if(GameSettings.Inst.ServerType == com.eldaza.ph.gen.EnvironmentType.LIVE)
		{
			serverUrl = "http://assets.example/ph/assets/live/";
		}
		else if(GameSettings.Inst.ServerType == com.eldaza.ph.gen.EnvironmentType.DEV)
		{
			serverUrl = "http://assets.example/ph/assets/dev/";
		}
		else
		{
			serverUrl = "http://assets.example/ph/assets/test/";
		}
		
		// Appending the current tick count makes every index request URL different.
		url = serverUrl + "Ep.bytes?" + DateTime.Now.Ticks;
		
		Debug.Log(url);
		
		WWW www = new WWW(url);
		float time = 0;
		// Waits frame by frame until just over 5 seconds have passed. An index request not
		// finished by then counts as failed.
		while(true)
		{
			yield return null;
			time += Time.deltaTime;
			if(time > 5f)
			{
				break;
			}
		}
		
		NewTitle.Self.SetDownloadText(ScriptManager.Inst.GetTextWithScriptID(100023));
		
		if(!www.isDone || www.error!=null)
		{
			
			Debug.Log("Time Out!!");
			Debug.Log(www.error);
			NewTitle.Self.OnDownloadFinish();
			yield break;
		}
		
		TextAsset oriStageInfo = Resources.Load("Stages/Ep") as TextAsset;
		string[] oriStageInfoLines = oriStageInfo.text.Split("\n"[0]);
		
		// The saved index overrides the bundled one line by line whenever its leading date is
		// later.
		if(File.Exists(Application.persistentDataPath + "/Ep.bytes"))
		{
			string[] savedStageInfoLines = File.ReadAllLines(Application.persistentDataPath + "/Ep.bytes");
			
			// Removes a blank saved line by shifting the following lines up one place and nulling
			// the last slot, so saved line i lines up with bundled line i.
			for(int i = 0 ; i < savedStageInfoLines.Length ; ++i)
			{
				if(string.IsNullOrEmpty(savedStageInfoLines[i]))
				{
					for(int j = i ; j < savedStageInfoLines.Length-1 ; ++j)
					{
						savedStageInfoLines[j] = savedStageInfoLines[j+1];
					}
					
					savedStageInfoLines[savedStageInfoLines.Length-1] = null;
					
				}
			}
			
			for(int i = 0 ; i < oriStageInfoLines.Length ; ++i)
			{
				if(savedStageInfoLines.Length<=i || string.IsNullOrEmpty(savedStageInfoLines[i]))
					continue;
				
				string[] oldInfos = oriStageInfoLines[i].Split(","[0]);
				
				string[] savedInfos = savedStageInfoLines[i].Split(","[0]);
				
				DateTime oriTime = DateTime.Parse(oldInfos[0]);
				
				DateTime saveedTime = DateTime.Parse(savedInfos[0]);
				
				if(oriTime < saveedTime)
				{
					oriStageInfoLines[i] = savedStageInfoLines[i];
				}
			}
		}
		
		List<string> downloadStageNames = new List<string>();
		List<string> downloadStageTimes = new List<string>();
		List<string> downloadStageMD5s = new List<string>();
		List<int> downloadEpIndices = new List<int>();
		
		string[] lines = www.text.Split("\n"[0]);
		
		// Remote line i describes episode i+1, whose name is three digits: i=0 gives "001" and the
		// URL "Ep001.stg?<ticks>". An episode is queued when the local line is empty, the remote
		// date is later, or no local line exists.
		for(int i = 0 ; i < lines.Length ; ++i)
		{
			if(string.IsNullOrEmpty(lines[i]))
				continue;
			
			
			string[] oldInfos = i < oriStageInfoLines.Length ? oriStageInfoLines[i].Split(","[0]) : null;
			string[] newInfos = lines[i].Split(","[0]);
			
			DateTime webTime = DateTime.Parse(newInfos[0]);
			
			if(i < oriStageInfoLines.Length)
			{
				if(string.IsNullOrEmpty(oriStageInfoLines[i]))
				{
					downloadStageNames.Add(string.Format("{0:000}", i+1));
					downloadStageTimes.Add(webTime.Ticks.ToString());
					downloadStageMD5s.Add(newInfos[1]);
					downloadEpIndices.Add(i);
				}
				else
				{
					DateTime myTime = DateTime.Parse(oldInfos[0]);
					if(webTime > myTime)//web time is latest
					{
						downloadStageNames.Add(string.Format("{0:000}", i+1));
						downloadStageTimes.Add(webTime.Ticks.ToString());
						downloadStageMD5s.Add(newInfos[1]);
						downloadEpIndices.Add(i);
					}
					else if(webTime < myTime)
					{
						// When the remote date is older, up to 25 cached files for that episode
						// are deleted. For i=2 these are N_003_001 to N_003_025.
						for(int j = 0 ; j < 25 ; ++j)
						{
							File.Delete(Application.persistentDataPath + string.Format("/N_{0:000}_{1:000}", i+1, j+1));
						}
					}
				}
			}
			else
			{
				downloadStageNames.Add(string.Format("{0:000}", i+1));
				downloadStageTimes.Add(webTime.Ticks.ToString());
				downloadStageMD5s.Add(newInfos[1]);
				downloadEpIndices.Add(i);
			}
			
			// Trimmed lines are what gets written to Ep.bytes after the downloads.
			lines[i] = lines[i].Trim();
		}
		
		if(downloadStageNames.Count>0)
		{
			NewTitle.Self.SetDownloadText(string.Format("{0}({1}/{2})", ScriptManager.Inst.GetTextWithScriptID(100024), 0, downloadStageNames.Count));
			
			Debug.Log("Start Stage Download");
			
			for(int i = 0 ; i < downloadStageNames.Count ; ++i)
			{
				string epUrl = serverUrl + "Ep" +downloadStageNames[i] + ".stg?" + downloadStageTimes[i];
				
				www = new WWW(epUrl);
				
				time = 0;
				// Each episode gets a fixed wait of just over 10 seconds. A failure aborts the
				// whole run before Ep.bytes is written.
				while(true)
				{
					yield return null;
					time += Time.deltaTime;
					
					if(time > 10f)
					{
						break;
					}
				}
				
				
				if(!www.isDone || www.error!=null)
				{
					Debug.Log("Time Out!!");
					Debug.Log(www.error);
					
					www.Dispose();
					
					NewTitle.Self.OnDownloadFinish();
					
					yield break;
				}
				
				byte[] datas = www.bytes;
				
				string md5String = AHMD5Tools.GetMD5(datas).Trim();
				
				
				// Only archives whose MD5 matches the remote index are unpacked.
				if(md5String == downloadStageMD5s[i].Trim())
				{
					Decompress(www.bytes);
				}
				else
				{
					// DateTime.MinValue compares older than any parsed date. A saved line carrying
					// it therefore never replaces the bundled line on the next merge, and the
					// episode is checked again.
					lines[downloadEpIndices[i]] = (DateTime.MinValue).ToString()+",0";
					
					Debug.Log("Stage Data Error!!");
					Debug.Log(md5String);
					Debug.Log(downloadStageMD5s[i]);
					Debug.Log("Index : " +i);
				}
				
				www.Dispose();
				
				NewTitle.Self.SetDownloadText(string.Format("{0}({1}/{2})", ScriptManager.Inst.GetTextWithScriptID(100024), i+1, downloadStageNames.Count));
			}
			Debug.Log("End Stage Download");
			
			for(int i = 0 ; i < lines.Length ; ++i)
			{
				Debug.Log(lines[i]);
			}
			
			// The index is saved only when at least one episode was queued and every download
			// finished.
			File.WriteAllLines(Application.persistentDataPath + "/Ep.bytes", lines);
		}
		
		
		Debug.Log("OnDownloadFinish");
		
		NewTitle.Self.OnDownloadFinish();
	}
	
	void Awake()
	{
		Self = this;
	}
	
	
	/// <summary>
	/// Looks in the cache first, then on disk. It returns null when the stored name_ differs from
	/// the requested name, and logs any exception and returns null.
	/// </summary>
	public static StageModel Get(string name)
	{
		try{
		
			StageModel stageData = null;
		if(!mStages.TryGetValue(name, out stageData))
		{
			stageData = Self.LoadFile(name);
			
			if(stageData != null)
				mStages[name] = stageData;
		}
		
		if(stageData != null && stageData.name_ == name)
		{
			return stageData;
		}
		
		return null;
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
			return null;
		}
	}
}
