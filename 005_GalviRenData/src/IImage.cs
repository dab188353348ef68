/*
 * Reads, inserts and deletes rows of the IImage table, which are keyed by company, shop, data key
 * and four further keys and carry eight byte-array image columns. Get builds a select for one key
 * set with Recid 0 and copies the row, if there is one, into the public struct F, setting
 * GetStatus to match. DataToStruct maps reader columns to a struct by position in the same fixed
 * order. Insert writes the images as hex literals. Delete removes rows by key.
 */
using GalviRen.Common;
using System;
using System.Text;
using System.Data.Common;

namespace GalviRen.Data
{
	public class IImage
	{
		/// <summary>
		/// Filled by Get, either from the row that was found or from the requested keys when no row
		/// matches.
		/// </summary>
		public StructIImage F = new StructIImage(); //public data struct
		public bool				   GetStatus = false; //public getting status

		public struct StructIImage
		{
			public Int16	Recid;
			public Int16	Company;
			public Int16	Shop;
			public Int32	DataKey;
			public Int32	Key1;
			public Int32	Key2;
			public Int32	Key3;
			public Int32	Key4;
			public byte[]	Image1;
			public byte[]	Image2;
			public byte[]	Image3;
			public byte[]	Image4;
			public byte[]	Image5;
			public byte[]	Image6;
			public byte[]	Image7;
			public byte[]	Image8;
		}

		public bool Get(BData search, Int16 company, Int16 shop, Int32 dataKey, Int32 key1, Int32 key2, Int32 key3, Int32 key4)
		{
			string s;
			try
			{
				// Numbers are joined straight into the SQL, e.g. company 1, shop 2 gives
				// "Company=1 And Shop=2 ...". Only rows with Recid 0 are selected.
				s = "Select * From IImage Where "
					+ "Company=" + company
					+ " And Shop=" + shop
					+ " And DataKey=" + dataKey
					+ " And Key1=" + key1
					+ " And Key2=" + key2
					+ " And Key3=" + key3
					+ " And Key4=" + key4
					+ " And Recid=0";

				search.ExecuteReader(s);
				if (search.Read())
				{
					DataToStruct(search);

					F.Recid		= search.ToInt16(0);
					F.Company	= search.ToInt16(1);
					F.Shop		= search.ToInt16(2);
					F.DataKey	= search.ToInt32(3);
					F.Key1		= search.ToInt32(4);
					F.Key2		= search.ToInt32(5);
					F.Key3		= search.ToInt32(6);
					F.Key4		= search.ToInt32(7);
					F.Image1	= search.ToBytes(8);
					F.Image2	= search.ToBytes(9);
					F.Image3	= search.ToBytes(10);
					F.Image4	= search.ToBytes(11);
					F.Image5	= search.ToBytes(12);
					F.Image6	= search.ToBytes(13);
					F.Image7	= search.ToBytes(14);
					F.Image8	= search.ToBytes(15);
					GetStatus	= true;
				}
				else
				{
					// With no row, F keeps the requested keys, has Recid 0 and has null images,
					// and GetStatus is false.
					F.Recid		= 0;
					F.Company	= company;
					F.Shop		= shop;
					F.DataKey	= dataKey;
					F.Key1		= key1;
					F.Key2		= key2;
					F.Key3		= key3;
					F.Key4		= key4;
					F.Image1	= null;
					F.Image2	= null;
					F.Image3	= null;
					F.Image4	= null;
					F.Image5	= null;
					F.Image6	= null;
					F.Image7	= null;
					F.Image8	= null;
					GetStatus	= false;
				}
			}
			catch (Exception e)
			{
				// The Errorlog result is stored in GetStatus, but the exception is still rethrown.
				GetStatus = Bf.Errorlog(e);
				throw e;
			}
			finally
			{
				// Closes the reader both after a read and after an exception.
				search.dr.Close();
			}

			return GetStatus;
		}

		public bool Get(Int16 company, Int16 shop, Int32 dataKey, Int32 key1, Int32 key2, Int32 key3, Int32 key4)
		{
			try
			{
				// Opens its own BData for this lookup and closes it after a normal return.
				BData _rd = new BData();
				bool stat = Get(_rd, company, shop, dataKey, key1, key2, key3, key4);
				_rd.Close();
				return stat;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public StructIImage DataToStruct(BData data)
		{
			int cx = 0;
			return DataToStruct(data, ref cx);
		}
		/// <summary>
		/// cx is the starting column and advances once per field, so a start of 0 leaves it at 16.
		/// This lets the struct be read from a later position in a wider row. Each cast needs the
		/// exact column type.
		/// </summary>
		public StructIImage DataToStruct(BData data, ref int cx)
		{
			StructIImage s = new StructIImage();
			try
			{
				var dt = new object[data.dr.FieldCount];
				data.dr.GetValues(dt);

				s.Recid = (Int16)dt[cx++];
				s.Company = (Int16)dt[cx++];
				s.Shop = (Int16)dt[cx++];
				s.DataKey = (Int32)dt[cx++];
				s.Key1 = (Int32)dt[cx++];
				s.Key2 = (Int32)dt[cx++];
				s.Key3 = (Int32)dt[cx++];
				s.Key4 = (Int32)dt[cx++];
				s.Image1 = (byte[])dt[cx++];
				s.Image2 = (byte[])dt[cx++];
				s.Image3 = (byte[])dt[cx++];
				s.Image4 = (byte[])dt[cx++];
				s.Image5 = (byte[])dt[cx++];
				s.Image6 = (byte[])dt[cx++];
				s.Image7 = (byte[])dt[cx++];
				s.Image8 = (byte[])dt[cx++];
				GetStatus = true;
			}
			catch (Exception e)
			{
				// The log records the column name at cx and the index itself.
				GetStatus = Bf.Errorlog(e, "IImage.DataToStruct.Data Fields=" + data.dr.GetName(cx) + ".Index=" + cx);
				throw e;
			}
			return s;
		}

		// 画像の16進リテラル (空の画像は空文字列)
		private static string HexText(byte[] image)
		{
			// For example, {0x0A, 0xFF} becomes 0x0AFF.
			return (image == null || image.Length == 0) ? "''" : "0x" + BitConverter.ToString(image).Replace("-", "");
		}

		public bool Insert(BData update, StructIImage fields)
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				// No column list is given, so the values must follow the table's column order,
				// which is the struct's field order.
				sb.Append("Insert into IImage Values (");

				sb.Append(" " + fields.Recid);
				sb.Append("," + fields.Company);
				sb.Append("," + fields.Shop);
				sb.Append("," + fields.DataKey);
				sb.Append("," + fields.Key1);
				sb.Append("," + fields.Key2);
				sb.Append("," + fields.Key3);
				sb.Append("," + fields.Key4);
				sb.Append("," + HexText(fields.Image1));
				sb.Append("," + HexText(fields.Image2));
				sb.Append("," + HexText(fields.Image3));
				sb.Append("," + HexText(fields.Image4));
				sb.Append("," + HexText(fields.Image5));
				sb.Append("," + HexText(fields.Image6));
				sb.Append("," + HexText(fields.Image7));
				sb.Append("," + HexText(fields.Image8));
				sb.Append(")");
				var cmd = update.cn.CreateCommand();
				cmd.CommandText = sb.ToString();

                cmd.ExecuteNonQuery();
				
				return true;
			}
			catch (Exception e)
			{
				Bf.Errorlog(e, "IImage.Insert");
				throw e;
			}
		}

		public bool Delete(BData data, StructIImage fields, Int32 mode)
		{
			StringBuilder sb = new StringBuilder("");
			try
			{
				sb.Append("Delete From IImage");
				// Mode 0 deletes every row matching all seven keys, whatever its Recid. Any other
				// mode adds no Where clause and so deletes every row in IImage.
				if (mode == 0)
				{
					sb.Append(" Where IImage.Company=" + fields.Company);
					sb.Append("   And IImage.Shop=" + fields.Shop);
					sb.Append("   And IImage.DataKey=" + fields.DataKey);
					sb.Append("   And IImage.Key1=" + fields.Key1);
					sb.Append("   And IImage.Key2=" + fields.Key2);
					sb.Append("   And IImage.Key3=" + fields.Key3);
					sb.Append("   And IImage.Key4=" + fields.Key4);
				}
				// Returns false when data.Execute reports failure.
				if (!data.Execute(sb.ToString())) return false;
				return true;
			}
			catch (Exception e)
			{
				Bf.Errorlog(e, "IImage.Delete.SQL=" + sb.ToString());
				throw e;
			}
		}
	}
}
