/*
 * Holds tutorial definitions and stores them with BinaryFormatter. Each Data entry has a stage, a
 * name, an event type and an ordered list of Sequence steps. Save sorts the entries by stage and
 * writes the whole object to Resources/Tutorial/Tutorial.bytes under Application.dataPath. Load
 * reads that asset back through Resources.Load.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class NewTutorial 
{
	[Serializable]
	public enum EventType
	{
		InGame,
		WorldMap
	}
	
	[Serializable]
	public enum SequenceType
	{
		Focus,		
		WaitSkill,
		Move,
		SkillMove,
		Custom,
		Sieg,
		SidePopup,
		MonsterAttack,
		WakeUp,
		WaitTime,
		Clear,
		Guide
	}

	[Serializable]
	public enum FocusType
	{
		Hero,
		Tile,
		Cloud,
		CollectTile,
		Shape,
		All,
		ItemBtn,
		RedHeroGuage,
		OrangeHeroGuage
	}
	
	[Serializable]
	public class Sequence
	{
		public int				index;
		public SequenceType		type;
		public FocusType		focusType;
		/// <summary>
		/// Moving and custom values start at 1 rather than 0 for steps that never set them.
		/// </summary>
		public int				movingStartIndex	=	1;
		public int				movingEndIndex		=	1;
		public int				custom				=	1;
		public int				targetIndex;
		public int				targetIndex2;
		public float			targetPositionX;
		public float			targetPositionY;
		public string			name				=	string.Empty;
	}
	
	[Serializable]
	public class Data
	{
		public int				stage;
		public string			name;
		public EventType		type;
		public List<Sequence>	sequences		=	new List<Sequence>();
	}
	
	
	private List<Data> mDatas	=	new List<Data>(); 
	
	public List<Data> Datas
	{
		get { return mDatas; }
	}
	
	
	///////////////
	
	public static void Save(NewTutorial tutorial)
	{
		// The sort changes the caller's list in place, so the entries stay in stage order after
		// saving.
		tutorial.Datas.Sort(delegate(Data a, Data b)
		{
			return a.stage.CompareTo(b.stage);
		});
		
		// FileMode.Create overwrites any existing file, so each save replaces all stored
		// tutorials.
		Stream				stream	=	File.Open(Application.dataPath + "/Resources/Tutorial/Tutorial.bytes", FileMode.Create);
		BinaryFormatter		bformatter	=	new BinaryFormatter();
		
				
		bformatter.Serialize(stream, tutorial);
		stream.Close();
		
	}
	
	public static NewTutorial Load()
	{
		
		// Resources.Load takes the path without the .bytes extension and exposes the file as a
		// TextAsset.
		TextAsset					binAsset	=	Resources.Load("Tutorial/Tutorial") as TextAsset;
		
		// A missing asset gives an empty instance instead of null, so callers can start from no
		// data.
		if(binAsset == null)
		{
			return new NewTutorial();
		}
		
		byte[]						bin			=	binAsset.bytes;
		MemoryStream				stream		=	new MemoryStream(bin);
		BinaryFormatter				bformatter	=	new BinaryFormatter();
		
		// The as cast yields null if the stored object is not a NewTutorial.
		NewTutorial tutorial		=	bformatter.Deserialize(stream) as NewTutorial; 
	
		stream.Close();
		
		return tutorial;
	}
}
