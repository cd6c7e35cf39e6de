/*
 * Shared constants, enums and static helpers for the match-three board. It converts between hero
 * types, tile types and color strings, and maps monster names to atlas paths and sprite names. It
 * also animates tile swaps as coroutines and provides angle, score range and timestamp helpers. A
 * few helpers act on heroes and slots directly: SetSkillIndex records when a hero's gauge fills
 * during a combo, and AddCount updates the tile sitting in a slot.
 */
using UnityEngine;
using System.Collections;

public class NewMatch3Global
{
	/// <summary>
	/// The tens digit holds the vertical part and the units digit the horizontal part, so
	/// BottomRight 22 is Bottom 20 plus Right 2.
	/// </summary>
	public enum DIRECTION
	{  
		None		= 0,
		Left		= 1,
		Top			= 10,
		Right		= 2,
		Bottom		= 20,
		BottomRight	= 22,
		BottomLeft	= 21,
		TopRigth	= 12,
		TopLeft		= 11
	}
	
	public enum SLOT_TYPE
	{
		CLOSE = 0,
		NORMAL, // 회전무지개리본
		SPAWNER, // 스포너 타일생성, 회전조각벽돌
		MAX
	}
	
	public enum MATCH3_STATE
	{
		MAKE = 0,
		MISSION,
		READY,
		MATCHING,
		DROP,
		DROPEND,
		ATTACK,
		NPCTURN,
		SLOTTURN,
		WAIT,
		HEROSKILL,
		MATCHINGHEROSKILL,
		SHUFFLE,
		CANNOTFINDMATCH,
		CLEARSTAGE,
		FAILEDSTAGE,
		EXPLODEBOMB,
		AMPSKILLPOINT, // 퍼센트 등으로 얻은 스킬포인트 증감 연출
		WAITAMPSKILLPOINT, // 스킬포인트 증감 연출이 끝날때 까지 대기하도록 한다.
		WAITFAILEDSTAGE, // 패배스테이지시 전상태일때는 다시시도 메시지창을 출력하지 않는다. 다시시도 예약스테이트
		ENDTURN,
	}
	
	public enum TILE_STATE
	{
		NONE = 0,
		SWAP,
		DROP,
		DESTROY
	}
	
	public enum TILE_TYPE
	{
		TILE_0 = 0,
		TILE_1,
		TILE_2,
		TILE_3,
		TILE_4,
		TILE_5,
		MAX
	}

	public enum DATA_TYPE
	{
		STAGE = 0,
		MAX
	}

	public const int TileSlotLayer		= 28;

	public const float AmpSpeed			= 0.1f;
	/// <summary>
	/// Static rather than const, so it can be changed at run time.
	/// </summary>
	public static float ClearAniTime	= 2.0f;
	public const float MissionTime		= 4.0f;

	/// <summary>
	/// Only the four straight directions have angles; None and the diagonals return 0.
	/// </summary>
	public static float GetAngle( DIRECTION dir )
	{
		switch( dir )
		{
		case DIRECTION.Left:	return 90;
		case DIRECTION.Right:	return 270;
		case DIRECTION.Top:		return 0;
		case DIRECTION.Bottom:	return 180;
		default:		return 0;
		}
	}

	// 영웅들 총알 프로팹 경로 얻기
	public static string GetBulletPath( Puzzle.Global.eHeroType type )
	{
		// Unlisted types return an empty string.
		switch( type )
		{
		case Puzzle.Global.eHeroType.kRed:		return "Puzzle_Mob/prefab/obj_heroesbullet_red";
		case Puzzle.Global.eHeroType.kOrange:	return "Puzzle_Mob/prefab/obj_heroesbullet_orange";
		case Puzzle.Global.eHeroType.kYellow:	return "Puzzle_Mob/prefab/obj_heroesbullet_yellow";
		case Puzzle.Global.eHeroType.kGreen:	return "Puzzle_Mob/prefab/obj_heroesbullet_green";
		case Puzzle.Global.eHeroType.kBlue:		return "Puzzle_Mob/prefab/obj_heroesbullet_blue";
		case Puzzle.Global.eHeroType.kViolet:	return "Puzzle_Mob/prefab/obj_heroesbullet_purple";
		default:
			return string.Empty;
		}
	}

	// 타일 색상으로 영웅 타입알아내기
	public static Puzzle.Global.eHeroType GetHeroType( MatchThree.eTileType tileType )
	{
		// Only normal tiles map to a specific hero. Fossils and every other type fall through to
		// kRed.
		Puzzle.Global.eHeroType heroType = Puzzle.Global.eHeroType.kRed;
		
		if( tileType == MatchThree.eTileType.kNormal_1 )
			heroType = Puzzle.Global.eHeroType.kRed;
		else if( tileType == MatchThree.eTileType.kNormal_2 )
			heroType = Puzzle.Global.eHeroType.kOrange;
		else if( tileType == MatchThree.eTileType.kNormal_3 )
			heroType = Puzzle.Global.eHeroType.kYellow;
		else if( tileType == MatchThree.eTileType.kNormal_4 )
			heroType = Puzzle.Global.eHeroType.kGreen;
		else if( tileType == MatchThree.eTileType.kNormal_5 )
			heroType = Puzzle.Global.eHeroType.kBlue;
		else if( tileType == MatchThree.eTileType.kNormal_6 )
			heroType = Puzzle.Global.eHeroType.kViolet;
		
		return heroType;
	}
	
	// 영웅 타입으로 타일 색상알아내기
	public static MatchThree.eTileType GetTileType( Puzzle.Global.eHeroType heroType )
	{
		// Unlisted hero types fall back to kNormal_1.
		MatchThree.eTileType type = MatchThree.eTileType.kNormal_1;
		
		if( heroType == Puzzle.Global.eHeroType.kRed )
			type = MatchThree.eTileType.kNormal_1;
		else if( heroType == Puzzle.Global.eHeroType.kOrange )
			type = MatchThree.eTileType.kNormal_2;
		else if( heroType == Puzzle.Global.eHeroType.kYellow )
			type = MatchThree.eTileType.kNormal_3;
		else if( heroType == Puzzle.Global.eHeroType.kGreen )
			type = MatchThree.eTileType.kNormal_4;
		else if( heroType == Puzzle.Global.eHeroType.kBlue )
			type = MatchThree.eTileType.kNormal_5;
		else if( heroType == Puzzle.Global.eHeroType.kViolet )
			type = MatchThree.eTileType.kNormal_6;
		
		return type;
	}

	// 타일타입을 색상으로 변환
	public static string ToColor( MatchThree.eTileType tile_type )
	{
		// Normal and fossil tiles with the same index share a color. Any other type is logged and
		// returns an empty string.
		switch( tile_type )
		{
		case MatchThree.eTileType.kNormal_1:
		case MatchThree.eTileType.kFossil_1:		return "red";
		case MatchThree.eTileType.kNormal_2:
		case MatchThree.eTileType.kFossil_2:		return "orange";
		case MatchThree.eTileType.kNormal_3:
		case MatchThree.eTileType.kFossil_3:		return "yellow";
		case MatchThree.eTileType.kNormal_4:
		case MatchThree.eTileType.kFossil_4:		return "green";
		case MatchThree.eTileType.kNormal_5:
		case MatchThree.eTileType.kFossil_5:		return "blue";
		case MatchThree.eTileType.kNormal_6:
		case MatchThree.eTileType.kFossil_6:		return "purple";
		default:
			Debug.Log( "wrong type : " + tile_type );
			return string.Empty;
		}
	}

	// 구출 동물타입으로 구출 동물 이름리턴
	public static string GetAnimalName( Puzzle.Model.eRescueAnimalType type )
	{
		// Every type other than kRabbit yields squirrel.
		if( type == Puzzle.Model.eRescueAnimalType.kRabbit ) return "rabbit";
		else return "squirrel";
	}

	// 타일 이동 모션
	public static IEnumerator SwapMotionFromTilePositionImpl( NewTile a, NewTile b )
	{
		// Slides the two tiles 80 units toward each other from their current positions. This takes
		// about a quarter second, since t gains four times the frame time. Unlike SwapMotionImpl,
		// it changes no scale during the move and only resets both scales to one at the end.
		Transform aT = a.transform;
		Transform bT = b.transform;
		
		Vector3 p1 = aT.localPosition;
		Vector2 p2 = bT.localPosition;
		
		float distance = 80;
		float dirX = -1f;
		
		if( p1.x < p2.x ) dirX = 1;
		else if( p1.x == p2.x ) dirX = 0;
		
		float dirY = -1;
		
		if( p1.y < p2.y ) dirY = 1;
		else if( p1.y == p2.y ) dirY = 0;
		
		if( dirY != 0 )	distance = 80;
		
		float t = 0;
		
		// Both tiles are flagged as swapping for the whole motion and set back to NONE when it
		// ends.
		a.State = NewMatch3Global.TILE_STATE.SWAP;
		b.State = NewMatch3Global.TILE_STATE.SWAP;
		
		b.SwapDown();
		
		Vector3 zero = Vector3.one;
		Vector3 delta = new Vector3( 0.5f, 0.5f, 1 );
		
		while( true )
		{
			t = Mathf.Clamp( Time.deltaTime * 4f + t, 0, 1 );
			
			float f = Mathfx.Lerp( 0, distance, t );
			
			aT.localPosition = new Vector3( p1.x + f*dirX, p1.y + f*dirY, -0.5f );
			bT.localPosition = new Vector3( p2.x + f*-dirX, p2.y + f*-dirY, -0.5f );
			
			// Checked after positioning, so the last frame lands exactly at t = 1.
			if( t == 1f ) break;
			
			yield return null;
		}
		
		b.SwapNormal();
		aT.localScale = zero;
		bT.localScale = zero;
		
		a.State = NewMatch3Global.TILE_STATE.NONE;
		b.State = NewMatch3Global.TILE_STATE.NONE;
	}

	// 타일 이동
	public static IEnumerator SwapMotionImpl( NewTile a, NewTile b )
	{
		// Starts each tile on the other tile's slot and slides it 80 units toward its own: a goes
		// from b's slot toward a's, and b goes the opposite way. For example, when a's slot lies
		// to the right of b's, dirX is 1, so a moves right while b moves left.
		Transform aT = a.transform;
		Transform bT = b.transform;
		
		Vector3 p1 = b.LinkedSlot.transform.localPosition;
		Vector2 p2 = a.LinkedSlot.transform.localPosition;
		
		float distance = 80;
		float dirX = -1f;
		
		if( p1.x < p2.x ) dirX = 1;
		else if( p1.x == p2.x ) dirX = 0;
		
		float dirY = -1;
		
		if( p1.y < p2.y ) dirY = 1;
		else if( p1.y == p2.y ) dirY = 0;
		
		if( dirY != 0 )	distance = 80;
		
		float t = 0;
		
		a.State = NewMatch3Global.TILE_STATE.SWAP;
		b.State = NewMatch3Global.TILE_STATE.SWAP;
		
		b.SwapDown();
		
		Vector3 zero = Vector3.one;
		Vector3 delta = new Vector3( 0.5f, 0.5f, 1 );
		
		while( true )
		{
			t = Mathf.Clamp( Time.deltaTime * 4f + t, 0, 1 );
			
			float f = Mathfx.Lerp( 0, distance, t );
			
			aT.localPosition = new Vector3( p1.x + f*dirX, p1.y + f*dirY, -0.5f );
			bT.localPosition = new Vector3( p2.x + f*-dirX, p2.y + f*-dirY, -0.5f );
			
			// s rises to 0.5 at mid-swap and then falls back. So a swells to 1.25 in x and y while
			// b shrinks to 0.75, and both return to 1.
			float s = t;
			if( t > 0.5f ) s = 1-t;
			
			aT.localScale = zero + delta*s;
			bT.localScale = zero - delta*s;
			
			if( t == 1f ) break;
			
			yield return null;
		}
		
		b.SwapNormal();
		aT.localScale = zero;
		bT.localScale = zero;
		
		a.State = NewMatch3Global.TILE_STATE.NONE;
		b.State = NewMatch3Global.TILE_STATE.NONE;
	}

	// 영웅별 광장 atlas를 리턴
	public static string GetAtlasName( string name )
	{
		string folderPath = "Puzzle_Mob/atlas/";

		// Names outside both lists keep this default and yield the folder path plus 00.
		string filename = "00";

		// Every first-episode name shares Mob_ep1_5 and every second-episode name shares
		// Mob_ep6_10.
		switch( name )
		{
			// 에피소드1	(동물친구들)
		case "monster_duck":		case "monster_sheep":		case "monster_horse":
			filename = "Mob_ep1_5";		break;
		case "monster_wolf":		case "monster_bighorn":		case "monster_moose":
			filename = "Mob_ep1_5";		break;
		case "monster_seahorse":	case "monster_turtle":		case "monster_whale":
			filename = "Mob_ep1_5";		break;
		case "monster_monkey":		case "monster_sloth":		case "monster_Crocodile":
			filename = "Mob_ep1_5";		break;
		case "monster_coyote":		case "monster_scorpion":	case "monster_eagle":
			filename = "Mob_ep1_5";		break;

			// 에피소드2	(정글친구들)
		case "monster_meerkat":		case "monster_giraffe":		case "monster_rhinoceros":
		case "monster_yak":			case "monster_alpaca":		case "monster_leopard":
		case "monster_bull":		case "monster_chicken":		case "monster_pig":
		case "monster_bee":			case "monster_beetle":		case "monster_mantis":
		case "monster_beaver":		case "monster_nessie":		case "monster_snake":
			filename = "Mob_ep6_10";	break;
		}

		return folderPath + filename;
	}

	// 영웅별 광장 spriteName을 리턴
	public static string GetSpriteName( string name )
	{
		// Matching is case-sensitive, so the crocodile key must keep its capital C. Unknown names
		// return null.
		switch( name )
		{
			// 에피소드1	(동물친구들)
		case "monster_duck":		return "duck";		case "monster_sheep":		return "sheep";		case "monster_horse":		return "horse";
		case "monster_wolf":		return "wolf";		case "monster_bighorn":		return "bighorn";	case "monster_moose":		return "moose";
		case "monster_seahorse":	return "seahorse";	case "monster_turtle":		return "turtle";	case "monster_whale":		return "whale";
		case "monster_monkey":		return "monkey";	case "monster_sloth":		return "sloth";		case "monster_Crocodile":	return "croc";
		case "monster_coyote":		return "coyote";	case "monster_scorpion":	return "scorpion";	case "monster_eagle":		return "eagle";

			// 에피소드2	(정글친구들)
		case "monster_meerkat":		return "meerkat";	case "monster_giraffe":		return "giraffe";		case "monster_rhinoceros":	return "rhino";
		case "monster_yak":			return "yak";		case "monster_alpaca":		return "alpaca";		case "monster_leopard":		return "snowleo";
		case "monster_bull":		return "bull";		case "monster_chicken":		return "chicken";		case "monster_pig":			return "pig";
		case "monster_bee":			return "bee";		case "monster_beetle":		return "beetle";		case "monster_mantis":		return "mantis";
		case "monster_beaver":		return "beaver";	case "monster_nessie":		return "nessie";		case "monster_snake":		return "snake";
		}

		return null;
	}

	// 벡터 각도 구하기
	public static float ContAngle( Vector3 fwd, Vector3 targetDir )
	{
		// Vector3.Angle is unsigned, from 0 to 180. When AngleDir reports the target on the
		// negative side about world up, the angle becomes 360 minus it, so 90 becomes 270, giving
		// a full 0 to 360 range.
		float angle = Vector3.Angle( fwd, targetDir );
		
		if( AngleDir( fwd, targetDir, Vector3.up ) == -1 )
		{
			angle = 360.0f - angle;
			// Folds a result of almost 360 back to about 0.
			if( angle > (359.9999f) )	angle -= 360.0f;
			
			return angle;
		}
		return angle;
	}

	// 벡터 각도 방향 알아내기
	public static int AngleDir( Vector3 fwd, Vector3 targetDir, Vector3 up )
	{
		// The sign of the cross product along up tells which side targetDir lies on; parallel
		// vectors give 0.
		Vector3 perp = Vector3.Cross( fwd, targetDir );
		float dir = Vector3.Dot( perp, up );
		
		if( dir > 0.0 )	return 1;
		else if( dir < 0.0 )	return -1;
		
		return 0;
	}

	public static bool IsValidateScroe( int score )
	{
		int maxScore = Puzzle.Model.GameData.TableData.GetDefaultSetting( Puzzle.Global.eDefaultSetting.kMaxScore );
		int minScore = Puzzle.Model.GameData.TableData.GetDefaultSetting( Puzzle.Global.eDefaultSetting.kMinScore );
		
		// Both bounds are exclusive, so a score equal to either limit is rejected.
		if( score < maxScore && score > minScore ) return true;
		
		return false;
	}

	// 초를 시간 형태의 형식으로
	public static System.DateTime UnixTimeStampToDateTime( int unixTimeStamp )
	{
		System.DateTime dateTime = new System.DateTime( 1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc );
		// Adds the seconds to the Unix epoch, then shifts the result nine hours; the Kind stays
		// Utc.
		dateTime = dateTime.AddSeconds( unixTimeStamp ).AddHours( 9 );
		
		return dateTime;
	}

	//강제 업데이트 팝업 띄우기
	public static void ShowUpgradePopup( bool force = true, System.Action callback = null )
	{
		// Loads the update popup prefab and parents it under the object named UI_Root, at z -10.
		// The force flag and callback go to an UpdatePopup component added to it.
		GameObject uiRoot = GameObject.Find ("UI_Root");

		GameObject go = GameObject.Instantiate ( Resources.Load("UI/prefab_UI/popup_update") ) as GameObject;  
		Common.GO.SetFamilyAndNormalize( uiRoot, go );
		go.transform.localPosition = new Vector3 (0,0,-10);
		UpdatePopup com = go.AddComponent<UpdatePopup> ();

		com.SetUpdateMode (force, callback);
	}

	// 스펠 ( 스킬포인트 증가 )
	public static void SetSkillIndex( NewHero hero, int count )
	{
		// Stunned heroes gain nothing, and a gauge already at 30 or more is left alone.
		if( hero.IsStun == false )
		{
			int skillPoint = hero.SkillGauge.AddedSkillPoint;
			if( skillPoint < 30 )
			{
				skillPoint += count;
				hero.SkillGauge.AddedSkillPoint = skillPoint;				// 클래스 정보 업데이트
				// Recorded only on the addition that crosses 30. For example, 27 plus 5 gives 32,
				// which stores Combo+1; AddSkillHero then uses that value to order the skill
				// queue.
				if( skillPoint >= 30 )
					hero.SkillAddedDropIndex = NewMatch3Stage.Self.Combo + 1;	// 스킬이 추가된 인덱스를 저장한다
			}
		}
	}

	public static void AddCount( NewSlot countSlot, int tileBonus )
	{
		// Skips missing or disabled slots, empty slots, and tiles that are currently being hit.
		if( countSlot != null && countSlot.IsEnable )
		{
			NewTile tile = countSlot.LinkedTile;
			
			if( tile != null && tile.IsHiting == false )
			{
				// A fossil is popped and turned back into a normal tile instead of having its
				// count raised.
				if( tile.IsFossil ) 
				{
					tile.Pop();
					tile.FossilToTile();
				}
				else
				{
					tile.AddCount( tileBonus, false );
				}
			}
		}
	}
}
