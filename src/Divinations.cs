/*
 * Draws a fortune. Execution picks a random divination record and returns a copy, filling
 * contents_id with a random egg, okazu or stamp for the RAND types. GetDivinationText later turns
 * the record id and that contents_id into display text.
 */
using UnityEngine;

public class Divinations : MonoBehaviour 
{
	public enum eType : int {
		UNKNOWN = 0,
		GUDETAMA,	// ゆでたま
		OKAZU,		// おかず
		STAMP,		// スタンプ
		
		GUDETAMA_RAND,	// ○たま
		OKAZU_RAND,		// ○おかず
		STAMP_RAND,		// ○スタンプ
	}

	static public s_divinations.Record Execution() {
		int rand = 0;

		rand = GDUtillity.GetRand( 0, StaticDataLoader.s_Divinations.records.Length );

		s_divinations.Record master = StaticDataLoader.s_Divinations.records[ rand ];
		s_divinations.Record data = new s_divinations.Record { id = master.id, type = master.type, contents_id = master.contents_id };

		// GUDETAMA_RAND keeps a contents_id above zero if the master data sets one, while
		// OKAZU_RAND and STAMP_RAND always draw a new one. The fixed types keep the master value.
		switch( ( eType )data.type ) {
		case eType.GUDETAMA:
			break;
		case eType.GUDETAMA_RAND:
			if( data.contents_id > 0 ) break;
			s_egg.Record[] gudetamas = StaticDataLoader.GetEggDatas();
			rand = GDUtillity.GetRand( 0, gudetamas.Length );
			// Written into the copy; the master record keeps its own contents_id for later draws.
			data.contents_id = gudetamas[ rand ].egg_id;
			break;
		case eType.OKAZU:
			break;
		case eType.OKAZU_RAND:
			s_lunchbox_objects.Record[] okazu = StaticDataLoader.GetLunchBoxDatasByCategory( eFOOD_CATEGORY.OKAZU );
			rand = GDUtillity.GetRand( 0, okazu.Length );
			data.contents_id = okazu[ rand ].id;
			break;
		case eType.STAMP:
			break;
		case eType.STAMP_RAND:
			s_lunchbox_objects.Record[] stamp = StaticDataLoader.GetLunchBoxDatasByCategory( eFOOD_CATEGORY.STAMP );
			rand = GDUtillity.GetRand( 0, stamp.Length );
			data.contents_id = stamp[ rand ].id;
			break;
		default: break;
		}

		return data;
	}

	public static string GetDivinationText( int divination_id, int contents_id ) {
		s_divinations.Record record = StaticDataLoader.GetDivinationsById( divination_id );
		string str = StaticDataLoader.GetDivinationTextById( record.id );

		// For RAND types the record text is used as a format string with one name as its argument.
		// That name is an egg name for GUDETAMA_RAND and a lunch box object name otherwise, so
		// contents_id must be the kind of id Execution stored.
		switch( ( eType )record.type ) {
		case eType.GUDETAMA:		break;
		case eType.GUDETAMA_RAND:	
			str = string.Format( str, StaticDataLoader.GetEggNameById( contents_id ) );
			break;
		case eType.OKAZU:			break;
		case eType.OKAZU_RAND:
			str = string.Format( str, StaticDataLoader.GetLunchBoxObjectNameById( contents_id ) );
			break;
		case eType.STAMP:			break;
		case eType.STAMP_RAND:
			str = string.Format( str, StaticDataLoader.GetLunchBoxObjectNameById( contents_id ) );
			break;
		default: break;
		}

		return str;
	}
}
