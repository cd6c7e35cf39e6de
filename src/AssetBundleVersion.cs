/*
 * Holds a list of bundle url and version pairs and fills it from comma-separated text, and also
 * reads and writes lines of name, revision and crc. ReadFromText builds the download list, and
 * WriteMakeTimeInfos produces three-field lines that the MakeTimeInfo readers parse back.
 */
using System.Collections.Generic;
using UnityEngine;

using System.IO;

public class AssetBundleVersion : ScriptableObject
{
    [SerializeField]
    public List<Info> versions = new List<Info>();

	

    public class Info
    {
        public string url;
        public int version;
    }

    /// *************************************************************
    /// 클라이언트에서 사용하는 assetbundleinfo.txt 파일 텍스트 파서
    public static AssetBundleVersion ReadFromText(string text) 
    {
        // Reads "url,version" lines until the first empty line or the end of the text; the url
        // gets "$" and the version appended, so "ui@@title,7" gives url "ui@@title$7" and version
        // 7. A line without a comma throws IndexOutOfRangeException, and a non-numeric version
        // throws FormatException.
        AssetBundleVersion ret = new AssetBundleVersion();

        StringReader reader = new StringReader(text);

        while(true) 
        {
            string line =  reader.ReadLine();

            if( string.IsNullOrEmpty(line) )
                break;

            string[] tokens = line.Split (',');
            Info info = new Info ();
			info.url = tokens[0];
			info.version = int.Parse (tokens[1]);
			info.url = string.Format ("{0}${1}", info.url, tokens[1]);
			ret.versions.Add (info);
        }

        reader.Close();
        return ret;
    }

    public void CheckAssetBundleVersion()
    {
    }

    /// <summary>
    /// Unlike ReadFromText, only the end of the text stops this loop, so every line, blank ones
    /// included, is split and parsed.
    /// </summary>
    public static List<MakeTimeInfo> ReadMakeTimeInfos(TextAsset asset)
    {
        StringReader reader = new StringReader(asset.text);

		List<MakeTimeInfo> infos = new List<MakeTimeInfo>();

        while (true)
        {
            string line = reader.ReadLine();
			if( line == null )
				break;

            string[] tokens = line.Split(',');
            MakeTimeInfo info = new MakeTimeInfo();
            info.name = tokens[0];
            info.revision = int.Parse(tokens[1]);
            // The crc field is optional; without it, crc stays 0.
            if (tokens.Length > 2)
                info.crc = uint.Parse(tokens[2]);

            infos.Add(info);
        }

        return infos;
    }

    public static List<MakeTimeInfo> ReadMakeTimeInfos(List<string> lines)
    {
        List<MakeTimeInfo> infos = new List<MakeTimeInfo>();

        for (int i = 0; i < lines.Count; i++)
        {
            string line = lines[i];

            string[] tokens = line.Split(',');
            MakeTimeInfo info = new MakeTimeInfo();
            info.name = tokens[0];
            info.revision = int.Parse(tokens[1]);
            if (tokens.Length > 2)
                info.crc = uint.Parse(tokens[2]);

            infos.Add(info);
        }

        return infos;
    }

    public class MakeTimeInfo
    {
        public string name;
        /// <summary>
        /// The default of 1 applies only to objects built directly, since both readers overwrite
        /// it.
        /// </summary>
        public int revision = 1;
        public uint crc;
    }

    /// <summary>
    /// Always writes three fields, e.g. name "a", revision 2 and crc 0 give "a,2,0", which
    /// ReadMakeTimeInfos(List&lt;string&gt;) reads back unchanged.
    /// </summary>
    public static List<string> WriteMakeTimeInfos(List<MakeTimeInfo> infos)
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < infos.Count; i++)
        {
            MakeTimeInfo info = infos[i];
            lines.Add(string.Format("{0},{1},{2}", info.name, info.revision, info.crc));
        }
        return lines;
    }
}
