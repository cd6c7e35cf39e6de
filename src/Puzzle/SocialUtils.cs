/*
 * Turns app request data strings into request codes and looks up the matching localized in-game
 * message. GetInGameAppRequestRecvMsg chains the code lookup with the request table and the script
 * table for the current language.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Puzzle
{
	namespace Social
	{
		public class SocialUtils 
		{
			static Dictionary<string, int> zn = null;

			/// <summary>
			/// Exact, case-sensitive match on enum-like names; any other string, such as "kinvite",
			/// gives kUnknown, and every branch overwrites the initial value.
			/// </summary>
			public static Global.eSocialReqeustCode GetReqeustCodeForAppRequestData( string app_request_data )
			{
				Global.eSocialReqeustCode rst_code = Global.eSocialReqeustCode.kGiftRainbowForDaily;
				switch( app_request_data )
				{
				case "kGiftRainbowForDaily":
					rst_code = Global.eSocialReqeustCode.kGiftRainbowForDaily;
					break;
				case "kRequestRainbow":
					rst_code = Global.eSocialReqeustCode.kRequestRainbow;
					break;
				case "kRequestGateKey":
					rst_code = Global.eSocialReqeustCode.kRequestGateKey;
					break;
				case "kInvite":
					rst_code = Global.eSocialReqeustCode.kInvite;
					break;
				default:
					rst_code = Global.eSocialReqeustCode.kUnknown;
					break;
				}
				return rst_code;
			}

			/// <summary>
			/// For "kInvite": code kInvite, then its request row, then the script for that row's
			/// message id in Language.Language.Inst.Type; a missing row gives an empty string.
			/// </summary>
			public static string GetInGameAppRequestRecvMsg( string data )
			{
				Global.eSocialReqeustCode reqCode = GetReqeustCodeForAppRequestData (data);
				ModelRequest_Data.Data aData = Model.GameData.TableData.GetRequestInfo (reqCode);
				if (aData != null)
				{
					return Model.GameData.TableData.GetScript(aData.inGame_Message_sid_, Language.Language.Inst.Type ); 
				}
				else
				{
					return string.Empty;
				}
			}

		}
	}
}
