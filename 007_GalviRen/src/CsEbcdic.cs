/*
 * Converts byte arrays between two single-byte codes through one static table of 135 byte pairs.
 * InitializeEbcJisTable fills the table once and sets a static flag, so later calls return at
 * once. CnvJIStoEBC and CnvEBCtoJIS then look up each input byte, one by matching the jis side and
 * the other by matching the ebc side. Both depend on the table being filled first, because they
 * read the shared static array directly.
 */
namespace GalviRen
{
	internal class CsEbcdic
	{
		/// <summary>
		/// One table row pairs a byte in one code with its counterpart in the other, and the same
		/// row serves lookups in both directions.
		/// </summary>
		public struct JisEbc{
			public byte	jis;
			public byte	ebc;
		}
		/// <summary>
		/// Static, so every instance shares the same 135 rows. Until InitializeEbcJisTable runs,
		/// every row holds zero in both fields.
		/// </summary>
		private static	JisEbc[]	ctArr = new JisEbc[135];

		/// <summary>
		/// Static and shared by all instances; it becomes true only after the whole table is
		/// written, which makes repeat calls return without touching the table.
		/// </summary>
		private static	bool	loadFlag = false;
		/// <summary>
		/// Must run before either conversion. Without it, every row is zero and both conversions
		/// return an array of zeros of the input's length.
		/// </summary>
		public  void InitializeEbcJisTable()
		{
			// A second call does nothing, so rows written here are never rewritten after the first
			// load.
			if( loadFlag ) return;
			ctArr[0].ebc	= 0x00;
			ctArr[0].jis	= 0x00;

			ctArr[1].ebc	= 0x01;
			ctArr[1].jis	= 0x01;

			ctArr[2].ebc	= 0x02;
			ctArr[2].jis	= 0x02;

			ctArr[3].ebc	= 0x03;
			ctArr[3].jis	= 0x03;

			// Not every pair is the identity. This row links jis 0x04 with ebc 0x37, so
			// CnvJIStoEBC turns {0x04} into {0x37} and CnvEBCtoJIS turns {0x37} back into {0x04}.
			ctArr[4].ebc	= 0x37;
			ctArr[4].jis	= 0x04;

			ctArr[5].ebc	= 0x2D;
			ctArr[5].jis	= 0x05;

			ctArr[6].ebc	= 0x2E;
			ctArr[6].jis	= 0x06;

			ctArr[7].ebc	= 0x2F;
			ctArr[7].jis	= 0x07;

			ctArr[8].ebc	= 0x16;
			ctArr[8].jis	= 0x08;

			ctArr[9].ebc	= 0x05;
			ctArr[9].jis	= 0x09;

			ctArr[10].ebc	= 0x25;
			ctArr[10].jis	= 0x0A;

			ctArr[11].ebc	= 0x0B;
			ctArr[11].jis	= 0x0B;

			ctArr[12].ebc	= 0x0C;
			ctArr[12].jis	= 0x0C;

			ctArr[13].ebc	= 0x0D;
			ctArr[13].jis	= 0x0D;

			ctArr[14].ebc	= 0x10;
			ctArr[14].jis	= 0x10;

			ctArr[15].ebc	= 0x3D;
			ctArr[15].jis	= 0x15;

			ctArr[16].ebc	= 0x32;
			ctArr[16].jis	= 0x16;

			ctArr[17].ebc	= 0x26;
			ctArr[17].jis	= 0x17;

			ctArr[18].ebc	= 0x18;
			ctArr[18].jis	= 0x18;

			ctArr[19].ebc	= 0x19;
			ctArr[19].jis	= 0x19;

			ctArr[20].ebc	= 0x3F;
			ctArr[20].jis	= 0x1A;

			ctArr[21].ebc	= 0x27;
			ctArr[21].jis	= 0x1B;

			ctArr[22].ebc	= 0x1C;
			ctArr[22].jis	= 0x1C;

			ctArr[23].ebc	= 0x1D;
			ctArr[23].jis	= 0x1D;

			ctArr[24].ebc	= 0x1E;
			ctArr[24].jis	= 0x1E;

			ctArr[25].ebc	= 0x1F;
			ctArr[25].jis	= 0x1F;

			ctArr[26].ebc	= 0x40;
			ctArr[26].jis	= 0x20;

			ctArr[27].ebc	= 0x7F;
			ctArr[27].jis	= 0x22;

			ctArr[28].ebc	= 0x7B;
			ctArr[28].jis	= 0x23;

			ctArr[29].ebc	= 0x6C;
			ctArr[29].jis	= 0x25;

			ctArr[30].ebc	= 0x50;
			ctArr[30].jis	= 0x26;

			ctArr[31].ebc	= 0x7D;
			ctArr[31].jis	= 0x27;

			ctArr[32].ebc	= 0x4D;
			ctArr[32].jis	= 0x28;

			ctArr[33].ebc	= 0x5D;
			ctArr[33].jis	= 0x29;

			ctArr[34].ebc	= 0x5C;
			ctArr[34].jis	= 0x2A;

			ctArr[35].ebc	= 0x4E;
			ctArr[35].jis	= 0x2B;

			ctArr[36].ebc	= 0x60;
			ctArr[36].jis	= 0x2D;

			ctArr[37].ebc	= 0x61;
			ctArr[37].jis	= 0x2F;

			ctArr[38].ebc	= 0xF0;
			ctArr[38].jis	= 0x30;

			ctArr[39].ebc	= 0xF1;
			ctArr[39].jis	= 0x31;

			ctArr[40].ebc	= 0xF2;
			ctArr[40].jis	= 0x32;

			ctArr[41].ebc	= 0xF3;
			ctArr[41].jis	= 0x33;

			ctArr[42].ebc	= 0xF4;
			ctArr[42].jis	= 0x34;

			ctArr[43].ebc	= 0xF5;
			ctArr[43].jis	= 0x35;

			ctArr[44].ebc	= 0xF6;
			ctArr[44].jis	= 0x36;

			ctArr[45].ebc	= 0xF7;
			ctArr[45].jis	= 0x37;

			ctArr[46].ebc	= 0xF8;
			ctArr[46].jis	= 0x38;

			ctArr[47].ebc	= 0xF9;
			ctArr[47].jis	= 0x39;

			ctArr[48].ebc	= 0x7A;
			ctArr[48].jis	= 0x3A;

			ctArr[49].ebc	= 0x5E;
			ctArr[49].jis	= 0x3B;

			ctArr[50].ebc	= 0x4C;
			ctArr[50].jis	= 0x3C;

			ctArr[51].ebc	= 0x7E;
			ctArr[51].jis	= 0x3D;

			ctArr[52].ebc	= 0x6E;
			ctArr[52].jis	= 0x3E;

			ctArr[53].ebc	= 0x6F;
			ctArr[53].jis	= 0x3F;

			ctArr[54].ebc	= 0x7C;
			ctArr[54].jis	= 0x40;

			ctArr[55].ebc	= 0xC1;
			ctArr[55].jis	= 0x41;

			ctArr[56].ebc	= 0xC2;
			ctArr[56].jis	= 0x42;

			ctArr[57].ebc	= 0xC3;
			ctArr[57].jis	= 0x43;

			ctArr[58].ebc	= 0xC4;
			ctArr[58].jis	= 0x44;

			ctArr[59].ebc	= 0xC5;
			ctArr[59].jis	= 0x45;

			ctArr[60].ebc	= 0xC6;
			ctArr[60].jis	= 0x46;

			ctArr[61].ebc	= 0xC7;
			ctArr[61].jis	= 0x47;

			ctArr[62].ebc	= 0xC8;
			ctArr[62].jis	= 0x48;

			ctArr[63].ebc	= 0xC9;
			ctArr[63].jis	= 0x49;

			ctArr[64].ebc	= 0xD1;
			ctArr[64].jis	= 0x4A;

			ctArr[65].ebc	= 0xD2;
			ctArr[65].jis	= 0x4B;

			ctArr[66].ebc	= 0xD3;
			ctArr[66].jis	= 0x4C;

			ctArr[67].ebc	= 0xD4;
			ctArr[67].jis	= 0x4D;

			ctArr[68].ebc	= 0xD5;
			ctArr[68].jis	= 0x4E;

			ctArr[69].ebc	= 0xD6;
			ctArr[69].jis	= 0x4F;

			ctArr[70].ebc	= 0xD7;
			ctArr[70].jis	= 0x50;

			ctArr[71].ebc	= 0xD8;
			ctArr[71].jis	= 0x51;

			ctArr[72].ebc	= 0xD9;
			ctArr[72].jis	= 0x52;

			ctArr[73].ebc	= 0xE2;
			ctArr[73].jis	= 0x53;

			ctArr[74].ebc	= 0xE3;
			ctArr[74].jis	= 0x54;

			ctArr[75].ebc	= 0xE4;
			ctArr[75].jis	= 0x55;

			ctArr[76].ebc	= 0xE5;
			ctArr[76].jis	= 0x56;

			ctArr[77].ebc	= 0xE6;
			ctArr[77].jis	= 0x57;

			ctArr[78].ebc	= 0xE7;
			ctArr[78].jis	= 0x58;

			ctArr[79].ebc	= 0xE8;
			ctArr[79].jis	= 0x59;

			ctArr[80].ebc	= 0xE9;
			ctArr[80].jis	= 0x5A;

			ctArr[81].ebc	= 0x4A;
			ctArr[81].jis	= 0x5B;

			ctArr[82].ebc	= 0x5B;
			ctArr[82].jis	= 0x5C;

			ctArr[83].ebc	= 0x5A;
			ctArr[83].jis	= 0x5D;

			ctArr[84].ebc	= 0x6D;
			ctArr[84].jis	= 0x5F;

			ctArr[85].ebc	= 0x4F;
			ctArr[85].jis	= 0x7C;

			ctArr[86].ebc	= 0x07;
			ctArr[86].jis	= 0x7F;

			ctArr[87].ebc	= 0x6B;
			ctArr[87].jis	= 0xA5;

			ctArr[88].ebc	= 0x81;
			ctArr[88].jis	= 0xB1;

			ctArr[89].ebc	= 0x82;
			ctArr[89].jis	= 0xB2;

			ctArr[90].ebc	= 0x83;
			ctArr[90].jis	= 0xB3;

			ctArr[91].ebc	= 0x84;
			ctArr[91].jis	= 0xB4;

			ctArr[92].ebc	= 0x85;
			ctArr[92].jis	= 0xB5;

			ctArr[93].ebc	= 0x86;
			ctArr[93].jis	= 0xB6;

			ctArr[94].ebc	= 0x87;
			ctArr[94].jis	= 0xB7;

			ctArr[95].ebc	= 0x88;
			ctArr[95].jis	= 0xB8;

			ctArr[96].ebc	= 0x89;
			ctArr[96].jis	= 0xB9;

			ctArr[97].ebc	= 0x8A;
			ctArr[97].jis	= 0xBA;

			ctArr[98].ebc	= 0x8C;
			ctArr[98].jis	= 0xBB;

			ctArr[99].ebc	= 0x8D;
			ctArr[99].jis	= 0xBC;

			ctArr[100].ebc	= 0x8E;
			ctArr[100].jis	= 0xBD;

			ctArr[101].ebc	= 0x8F;
			ctArr[101].jis	= 0xBE;

			ctArr[102].ebc	= 0x90;
			ctArr[102].jis	= 0xBF;

			ctArr[103].ebc	= 0x91;
			ctArr[103].jis	= 0xC0;

			ctArr[104].ebc	= 0x92;
			ctArr[104].jis	= 0xC1;

			ctArr[105].ebc	= 0x93;
			ctArr[105].jis	= 0xC2;

			ctArr[106].ebc	= 0x94;
			ctArr[106].jis	= 0xC3;

			ctArr[107].ebc	= 0x95;
			ctArr[107].jis	= 0xC4;

			ctArr[108].ebc	= 0x96;
			ctArr[108].jis	= 0xC5;

			ctArr[109].ebc	= 0x97;
			ctArr[109].jis	= 0xC6;

			ctArr[110].ebc	= 0x98;
			ctArr[110].jis	= 0xC7;

			ctArr[111].ebc	= 0x99;
			ctArr[111].jis	= 0xC8;

			ctArr[112].ebc	= 0x9A;
			ctArr[112].jis	= 0xC9;

			ctArr[113].ebc	= 0x9D;
			ctArr[113].jis	= 0xCA;

			ctArr[114].ebc	= 0x9E;
			ctArr[114].jis	= 0xCB;

			ctArr[115].ebc	= 0x9F;
			ctArr[115].jis	= 0xCC;

			ctArr[116].ebc	= 0xA2;
			ctArr[116].jis	= 0xCD;

			ctArr[117].ebc	= 0xA3;
			ctArr[117].jis	= 0xCE;

			ctArr[118].ebc	= 0xA4;
			ctArr[118].jis	= 0xCF;

			ctArr[119].ebc	= 0xA5;
			ctArr[119].jis	= 0xD0;

			ctArr[120].ebc	= 0xA6;
			ctArr[120].jis	= 0xD1;

			ctArr[121].ebc	= 0xA7;
			ctArr[121].jis	= 0xD2;

			ctArr[122].ebc	= 0xA8;
			ctArr[122].jis	= 0xD3;

			ctArr[123].ebc	= 0xA9;
			ctArr[123].jis	= 0xD4;

			ctArr[124].ebc	= 0xAA;
			ctArr[124].jis	= 0xD5;

			ctArr[125].ebc	= 0xAC;
			ctArr[125].jis	= 0xD6;

			ctArr[126].ebc	= 0xAD;
			ctArr[126].jis	= 0xD7;

			ctArr[127].ebc	= 0xAE;
			ctArr[127].jis	= 0xD8;

			ctArr[128].ebc	= 0xAF;
			ctArr[128].jis	= 0xD9;

			ctArr[129].ebc	= 0xBA;
			ctArr[129].jis	= 0xDA;

			ctArr[130].ebc	= 0xBB;
			ctArr[130].jis	= 0xDB;

			ctArr[131].ebc	= 0xBC;
			ctArr[131].jis	= 0xDC;

			ctArr[132].ebc	= 0xBD;
			ctArr[132].jis	= 0xDD;

			ctArr[133].ebc	= 0xBE;
			ctArr[133].jis	= 0xDE;

			ctArr[134].ebc	= 0xBF;
			ctArr[134].jis	= 0xDF;

							// Set only after all 135 rows are written, as the last step.
							loadFlag = true;
		}

		/// <summary>
		/// Maps each byte by scanning all 135 rows for a matching jis value and copying that row's
		/// ebc value. The output has the same length as the input, and an empty input gives an
		/// empty array.
		/// </summary>
		public byte[] CnvJIStoEBC( byte[] byteArray )
		{
			// Fresh array whose bytes start at zero, so any input byte with no matching row comes
			// out as 0x00. For example, 0x21 appears in no jis field and becomes 0x00, which
			// cannot be told apart from an input of 0x00.
			byte[]	wByteArray = new byte[byteArray.Length];
			for( int i = 0; i < byteArray.Length; i++ ) {
				// No break: the scan always visits all 135 rows, and if two rows shared a jis
				// value the later row would decide the result.
				for( int j = 0; j< ctArr.Length; j++ ) {
					if( byteArray[i] == ctArr[j].jis ) {
						wByteArray[i] = ctArr[j].ebc;
					}
				}
			}
			return	wByteArray;
		}

		/// <summary>
		/// Reverse of CnvJIStoEBC. It matches on the ebc field and writes the jis field, with the
		/// same length rule and the same full scan of the table.
		/// </summary>
		public byte[] CnvEBCtoJIS( byte[] byteArray )
		{
			// Bytes that match no ebc field stay 0x00. For example, 0x41 appears in no ebc field,
			// so it converts to 0x00.
			byte[]	wByteArray = new byte[byteArray.Length];
			for( int i = 0; i < byteArray.Length; i++ ) {
				for( int j = 0; j< ctArr.Length; j++ ) {
					// Each input byte costs 135 comparisons here, and when several rows match, the
					// last one wins.
					if( byteArray[i] == ctArr[j].ebc ) {
						wByteArray[i] = ctArr[j].jis;
					}
				}
			}
			return	wByteArray;
		}

	}
}
