/*
 * Saves objects as .bytes files in the Resources folder under Application.dataPath with
 * BinaryFormatter, and loads them back from a Resources path, a TextAsset or a byte array. Each
 * formatter uses VersionDeserializationBinder, which resolves every type name against the
 * executing assembly whatever assembly the stream names. This lets data written by one build be
 * read by another whose assembly identity differs. Load failures are logged and return null
 * instead of throwing.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

namespace mySerializer
{
	public sealed class VersionDeserializationBinder : SerializationBinder
	{ 
	    /// <summary>
	    /// Replaces the stored assembly name with the executing one before resolving; when either
	    /// name is empty it returns null, leaving resolution to the formatter.
	    /// </summary>
	    public override Type BindToType( string assemblyName, string typeName )
	    { 
	        if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) )
	        {
	            Type typeToDeserialize = null; 
	            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName; 
	            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName)); 
	            return typeToDeserialize; 
	        } 
	        return null; 
	    } 
	}
	
	public class Serializer
	{
		/// <summary>
		/// Built from Application.dataPath when the class is first used.
		/// </summary>
		static string kAssetResource = UnityEngine.Application.dataPath + "/Resources/";

		/// <summary>
		/// An existing file is deleted first so FileMode.CreateNew does not fail. The ".bytes"
		/// extension makes Unity import the file as a TextAsset, which is how LoadAtAssetsResources
		/// reads it back.
		/// </summary>
		public static void SaveToAssetsResources( string file_name, object data )
		{
			string path = kAssetResource + file_name + ".bytes";

			if(File.Exists(path))
			{
				File.Delete(path);
				UnityEngine.Debug.Log ("[delete] - file already exist : " + path);
			}
			
			Stream stream = File.Open(path, FileMode.CreateNew);
			BinaryFormatter f = new BinaryFormatter { Binder = new VersionDeserializationBinder()};
			f.Serialize(stream, data);
			stream.Close();
		}
		
		/// <summary>
		/// file_name is a Resources-relative path without extension. The result is an untyped
		/// object that the caller casts, as PrefabModel.LoadForFile does with 'as'.
		/// </summary>
		public static object LoadAtAssetsResources<T>( string file_name )
		{
			try
			{
				TextAsset asset = UnityEngine.Resources.Load(file_name) as TextAsset;
			
				if(asset == null)
				{
					UnityEngine.Debug.Log("asset load fail : " + file_name);
					return null;
				}

				byte[] bytes = asset.bytes;
				
				MemoryStream stream = new MemoryStream(bytes);
				object model = new BinaryFormatter { Binder = new VersionDeserializationBinder()}.Deserialize( stream );
				
				
				stream.Close();
				return model;
			}
			catch(Exception e)
			{
				UnityEngine.Debug.LogError("Serializer.LoadAtAssetsResources() " + file_name + e + "\n");
				return null;
			}
		}

		/// <summary>
		/// Reads the same format from a TextAsset the caller already holds; a null asset is logged
		/// and gives null.
		/// </summary>
		public static object LoadAtAssets<T>( TextAsset asset )
		{
			try
			{
				if(asset == null)
				{
					UnityEngine.Debug.Log("asset load fail");
					return null;
				}

				byte[] bytes = asset.bytes;
				
				MemoryStream stream = new MemoryStream(bytes);
				object model = new BinaryFormatter { Binder = new VersionDeserializationBinder()}.Deserialize( stream );
				
				
				stream.Close();
				return model;
			}
			catch(Exception e)
			{
				UnityEngine.Debug.LogError(e);
				UnityEngine.Debug.LogError("Serializer.LoadAtAssets()\n");
				return null;
			}
		}

		/// <summary>
		/// Deserializes from raw bytes; any exception from bad data is logged and gives null.
		/// </summary>
		public static object Load<T>( byte[] bytes )
		{
			try 
			{
				MemoryStream stream = new MemoryStream(bytes);
				object model = new BinaryFormatter { Binder = new VersionDeserializationBinder()}.Deserialize( stream );
				
				return model;
			} 
			catch(Exception e)
			{
				UnityEngine.Debug.LogError(e);
				UnityEngine.Debug.LogError("Serializer.LoadAtAssets()\n");
				return null;
			}
		}
	}
}
