/*
 * Holds a name and a map from keys to slash-separated paths. It is written and read with .NET
 * binary serialization and loaded from a Resources file under kOutPrefabModelPath through
 * mySerializer.Serializer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace GOTracker
{
	[Serializable()]
	public class PrefabModel : ISerializable
	{
		public const string kOutPrefabModelPath = "_bin_data/out_prefab_model/";

		public Dictionary<string, string> Data
	    {
	        get { return _data_; }
	        private set { _data_ = value; }
	    }

		public string name_ ;
		private Dictionary<string, string> _data_ = new Dictionary<string, string>();

		/// <summary>
		/// Fields are stored under the names "name_" and "data_", and the serialization constructor
		/// reads the same names, so renaming one side breaks loading of saved files.
		/// </summary>
		public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
		{
		   info.AddValue("name_", name_);
		   info.AddValue("data_", _data_);
		}

		public PrefabModel(){}

		public PrefabModel (SerializationInfo info, StreamingContext ctxt)
		{
		   name_ = (string)info.GetValue("name_", typeof(string));
		   _data_ = (Dictionary<string, string>)info.GetValue("data_", typeof(Dictionary<string, string>));
		}

		/// <summary>
		/// Stores path and name joined with no separator added, so path must end with '/' for
		/// GetValue to split them. A duplicate key is logged, returns false and keeps the first
		/// value.
		/// </summary>
		public bool AddNode(string key, string path, string name)
		{
			if(_data_.ContainsKey(key) == false)
			{			
				_data_.Add(key, path + name);
				return true;
			}
			UnityEngine.Debug.LogError("PrefabModel.AddNode() - fail : already contains key : " + key + "\n");
			return false;
		}

		/// <summary>
		/// Splits the stored value on '/', e.g. "UI/panel/icon" gives {"UI", "panel", "icon"}; a
		/// missing key is logged and gives null.
		/// </summary>
		public string[] GetValue(string key)
		{
			if(_data_.ContainsKey(key))
			{
				var datas = _data_[key].Split(new char[1]{'/'});
				return datas;
			}
			UnityEngine.Debug.LogError("PrefabModel not contains key : " + key + "\n");
			return null;
		}

		public void ToLog()
		{
			foreach( KeyValuePair<string, string> node in _data_ )
			{
				UnityEngine.Debug.Log("node.Key : " + node.Key + "\n");
				UnityEngine.Debug.Log("node.Value : " + node.Value + "\n");
			}
		}

		/// <summary>
		/// file_name is relative to kOutPrefabModelPath inside Resources; a failed load is logged
		/// and null is returned.
		/// </summary>
		public static PrefabModel LoadForFile( string file_name ) {

			PrefabModel model = mySerializer.Serializer.LoadAtAssetsResources<PrefabModel>(kOutPrefabModelPath + file_name) as PrefabModel;

			if (model == null)
			{
				UnityEngine.Debug.LogError ("PrefabModel load fail : " + file_name + "\n");
			}
			return model;
		}
	}
}
