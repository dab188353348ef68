using System;
using System.Text;
using GalviRen.Common;

namespace GalviRen.Data
{
	public class LShop
	{
		//네임 멤버 (테이블 LShop, 컬럼 순서 = DataToStruct 읽기 순서)
		public struct StructLShop
		{
			public short   Recid;			//계정의 사용 상태를 표시한다.  0.정상, 9.사용중지
			public short   Company;			//회사 코드
			public short   Shop;			//점포 코드
			public string  ShopName;		//점포 명칭
			public short   InputStop;		//입력금지
			public int     OpenDate;		//개점일자 (0=폐점중) Rx900s
			public int     OpenTime;		//개점시간
			public int     CloseDate;		//폐점일자 (0=영업중) Rx900s
			public int     CloseTime;		//폐점시간
			public short   TestMode;		//테스트 모드 (0 이외=주문을 테스트 주문으로 등록, Rx100s)
			public int[]   LastSNo;			//최종번호 [4] -> 컬럼 LastSNo1..LastSNo4
											//  [0] LastSNo1 : 전표번호(주문번호/매입번호) UpdateInvoice
											//  [2] LastSNo3 : 메뉴 이미지 폴더 번호 (Mx141s)
			public short   Flg1;			//점포 플래그 1  (Mx900s)
			public short   Flg2;			//점포 플래그 2  (Mx900s: 첫 인쇄 종료시간)
			public short   Flg3;			//점포 플래그 3  (Mx900s: 예약 자동인쇄)
			public short   Flg4;			//점포 플래그 4  (Mx900s: 취소금지 시간)
			public short   Flg5;			//점포 플래그 5  (Mx900s: 한정 코드)
			public short   Flg6;			//점포 플래그 6  (Mx900s: 예상주문 자동인쇄)
			public short   Flg7;			//점포 플래그 7
			public short   Flg8;			//점포 플래그 8
			public short   Flg9;			//점포 플래그 9
			public short   Flg10;			//점포 플래그 10 (예비)
			public short   Flg11;			//점포 플래그 11
			public short   Flg12;			//점포 플래그 12 (1=현금유고 메일 송신, Mx930s)
			public short   Flg13;			//점포 플래그 13 (예비)
			public short   Flg14;			//점포 플래그 14 (예비)
			public short   Flg15;			//점포 플래그 15 시간대 상태 (Cs080s, Rx900s)
			public short   Flg16;			//점포 플래그 16 주문접수 정지 (1=정지, Cs080s, Rx100s)
			public short   SFormat;			//컬럼 Flg17 : 예약 인쇄 형식 (Mx900s: Flg17=SFormat)
			public short   Flg18;			//점포 플래그 18 (Mx900s: 상품취소 인쇄 형식)
			public short   Flg19;			//점포 플래그 19 (Mx900s: 예상주문 인쇄 형식)
			public short   KReset;			//컬럼 Flg20 : 주방 리셋 플래그 (Mx900s: Flg20=KReset)
			public short   Flg21;			//점포 플래그 21 (Mx900s: 예약 출력 상태)
			public short   Flg22;			//점포 플래그 22 (Mx900s: 상품취소 자동인쇄2)
			public short   Preparation;		//컬럼 Flg23 : 준비 설정 1=필요 (Mx900s: Flg23=Preparation)
			public int     Lang1;			//다중언어 지정 1
			public int     Lang2;			//다중언어 지정 2
			public int     Lang3;			//다중언어 지정 3
			public int     Lang4;			//다중언어 지정 4
			public string  Comment1;		//코멘트 1
			public string  Comment2;		//코멘트 2
			public string  Comment3;		//코멘트 3
			public string  Color;			//점포의 색상 정보
			public int     CreateDate;	//... 등록자료의 등록일자및 사용자
			public int     CreateTime;	//... 등록자료의 등록시간및 사용자
			public int     CreateUser;	//... 등록자료의 등록시간및 사용자
			public int     UpdateDate;	//... 최종수정의 일자및 사용자
			public int     UpdateTime;	//... 최종수정의 등록시간및 사용자
			public int     UpdateUser;	//... 최종수정의 등록시간및 사용자
		}

		//네임 멤버
		public StructLShop F = new StructLShop();

		//최종 처리 상태 정보
		private bool		GetStatus		= false;	// Function의 처리상태

		//배열 멤버
		public static StructLShop[] ArrayList;		//배열용 구조물
		public static int		ArrayIndex = 0;		//배열 Index

		public LShop()
		{
			F.LastSNo = new int[4];
		}

		public bool Get(BData data,short company,short shop)
		{
			try
			{
				string Sql = "Select * From LShop"
					+ " Where " + "Company=" + company.ToString()
					+ " And Shop=" + shop.ToString()
								+ " And Recid=0";

				data.ExecuteReader(Sql);

				if (data.Read())
				{
					F = DataToStruct(data);
					GetStatus = true;
				}
				else
				{
					//데이타가 없을때 구조물 초기화
					GetStatus = StructInitialize(company,shop);
				}
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				if (data.dr != null)
					data.dr.Close();
			}

			return GetStatus;
		}

		public bool Get(short company,short shop)
		{
			BData data = new BData();
			try
			{
				return Get(data,company,shop);
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
			finally
			{
				data.Close();
			}
		}

		/// <summary>
		/// 메모리 상주 (ArrayList) 작성 : UCombo (Shop), CFCodeList2 가 읽는다
		/// </summary>
		public bool Load()
		{
			BData data = new BData();
			int cnt = 0;
			try
			{
				Bf.Putfile(Bf.EventType.NORMAL, "Memory Loading Start.(LShop)");
				data.ExecuteReader("Select Count(*) From LShop");
				if (data.Read())
				{
					cnt = data.ToInt32(0);
				}
				data.Close();
				if (cnt == 0)
				{
					return false;
				}
				ArrayList = new StructLShop[cnt];
				ArrayIndex = 0;
				data.ExecuteReader("Select * From LShop Order by Company, Shop");
				while (data.Read())
				{
					ArrayList[ArrayIndex] = DataToStruct(data);
					ArrayIndex++;
				}
				Bf.Putfile(Bf.EventType.NORMAL, "Memory Loading Normal Terminated.(LShop Count=" + ArrayIndex.ToString() + ")");
				return true;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex);
				Bf.Putfile(Bf.EventType.EXCEPTION, "Memory Loading Abnormal Terminated.(LShop)");
				return false;
			}
			finally
			{
				data.Close();
			}
		}

		/// <summary>
		/// 데이타 리이스를 구조물로 이동
		/// </summary>
		public StructLShop DataToStruct(BData data)
		{
			StructLShop returnStruct = new StructLShop();
			returnStruct.LastSNo = new int[4];
			int index = 0;

			try
			{
				returnStruct.Recid		=	data.ToInt16(ref index);
				returnStruct.Company	=	data.ToInt16(ref index);
				returnStruct.Shop		=	data.ToInt16(ref index);
				returnStruct.ShopName	=	data.ToString(ref index);
				returnStruct.InputStop	=	data.ToInt16(ref index);
				returnStruct.OpenDate	=	data.ToInt32(ref index);
				returnStruct.OpenTime	=	data.ToInt32(ref index);
				returnStruct.CloseDate	=	data.ToInt32(ref index);
				returnStruct.CloseTime	=	data.ToInt32(ref index);
				returnStruct.TestMode	=	data.ToInt16(ref index);
				for(int j=0;j<4;j++)
				{
					returnStruct.LastSNo[j] = data.ToInt32(ref index);
				}
				returnStruct.Flg1		=	data.ToInt16(ref index);
				returnStruct.Flg2		=	data.ToInt16(ref index);
				returnStruct.Flg3		=	data.ToInt16(ref index);
				returnStruct.Flg4		=	data.ToInt16(ref index);
				returnStruct.Flg5		=	data.ToInt16(ref index);
				returnStruct.Flg6		=	data.ToInt16(ref index);
				returnStruct.Flg7		=	data.ToInt16(ref index);
				returnStruct.Flg8		=	data.ToInt16(ref index);
				returnStruct.Flg9		=	data.ToInt16(ref index);
				returnStruct.Flg10		=	data.ToInt16(ref index);
				returnStruct.Flg11		=	data.ToInt16(ref index);
				returnStruct.Flg12		=	data.ToInt16(ref index);
				returnStruct.Flg13		=	data.ToInt16(ref index);
				returnStruct.Flg14		=	data.ToInt16(ref index);
				returnStruct.Flg15		=	data.ToInt16(ref index);
				returnStruct.Flg16		=	data.ToInt16(ref index);
				returnStruct.SFormat	=	data.ToInt16(ref index);	// Flg17
				returnStruct.Flg18		=	data.ToInt16(ref index);
				returnStruct.Flg19		=	data.ToInt16(ref index);
				returnStruct.KReset		=	data.ToInt16(ref index);	// Flg20
				returnStruct.Flg21		=	data.ToInt16(ref index);
				returnStruct.Flg22		=	data.ToInt16(ref index);
				returnStruct.Preparation =	data.ToInt16(ref index);	// Flg23
				returnStruct.Lang1		=	data.ToInt32(ref index);
				returnStruct.Lang2		=	data.ToInt32(ref index);
				returnStruct.Lang3		=	data.ToInt32(ref index);
				returnStruct.Lang4		=	data.ToInt32(ref index);
				returnStruct.Comment1	=	data.ToString(ref index);
				returnStruct.Comment2	=	data.ToString(ref index);
				returnStruct.Comment3	=	data.ToString(ref index);
				returnStruct.Color		=	data.ToString(ref index);
				returnStruct.CreateDate =	data.ToInt32(ref index);
				returnStruct.CreateTime =	data.ToInt32(ref index);
				returnStruct.CreateUser =	data.ToInt32(ref index);
				returnStruct.UpdateDate =	data.ToInt32(ref index);
				returnStruct.UpdateTime =	data.ToInt32(ref index);
				returnStruct.UpdateUser =	data.ToInt32(ref index);

				GetStatus = true;
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex,"Data F=" + data.dr.GetName(index) + ".Index="+ index.ToString());
				throw ex;
			}

			return returnStruct;
		}

		/// <summary>
		/// 구조물의 저장용 변수를 초기화
		/// </summary>
		private bool StructInitialize(short company,short shop)
		{
			try
			{
				F.Recid			=	0;
				F.Company		=	company;
				F.Shop			=	shop;
				F.ShopName		=	"";
				F.InputStop		=	0;
				F.OpenDate		=	0;
				F.OpenTime		=	0;
				F.CloseDate		=	0;
				F.CloseTime		=	0;
				F.TestMode		=	0;
				F.LastSNo		=	new int[4];
				F.Flg1			=	0;
				F.Flg2			=	0;
				F.Flg3			=	0;
				F.Flg4			=	0;
				F.Flg5			=	0;
				F.Flg6			=	0;
				F.Flg7			=	0;
				F.Flg8			=	0;
				F.Flg9			=	0;
				F.Flg10			=	0;
				F.Flg11			=	0;
				F.Flg12			=	0;
				F.Flg13			=	0;
				F.Flg14			=	0;
				F.Flg15			=	0;
				F.Flg16			=	0;
				F.SFormat		=	0;
				F.Flg18			=	0;
				F.Flg19			=	0;
				F.KReset		=	0;
				F.Flg21			=	0;
				F.Flg22			=	0;
				F.Preparation	=	0;
				F.Lang1			=	0;
				F.Lang2			=	0;
				F.Lang3			=	0;
				F.Lang4			=	0;
				F.Comment1		=	"";
				F.Comment2		=	"";
				F.Comment3		=	"";
				F.Color			=	"";
				F.CreateDate	=	0;
				F.CreateTime	=	0;
				F.CreateUser	=	0;
				F.UpdateDate	=	0;
				F.UpdateTime	=	0;
				F.UpdateUser	=	0;

				return GetStatus = false;
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex);
				throw ex;
			}
		}

		/// <summary>
		/// 자료의 Update SQL 문
		/// </summary>
		public bool Update(BData data,StructLShop fields)
		{
			try
			{
				if(data.Execute(UpdateSQL(fields,0).ToString()))
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex,"Update");
				throw ex;
			}
		}

		/// <summary>
		/// 자료의 Update SQL 문 (shop!=0 : Shop=shop 인 자료를 fields.Shop 으로 변경)
		/// </summary>
		public bool Update(BData data,StructLShop fields, int shop)
		{
			try
			{
				if(data.Execute(UpdateSQL(fields,shop).ToString()))
					return true;
				else
					return false;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex,"Update");
				throw ex;
			}
		}

		/// <summary>
		/// 자료의 Update SQL 문
		/// LastSNo1 (전표번호) 은 UpdateInvoice 만 갱신한다. (다른 접속에서 읽은 오래된 값으로
		/// 카운터를 되돌리지 않도록 여기서는 쓰지 않는다)
		/// </summary>
		private StringBuilder UpdateSQL(StructLShop fields, int shop)
		{
			StringBuilder returnString = new StringBuilder("");

			try
			{
				returnString.Append("Update LShop Set");

				returnString.Append(" LShop.Recid=" + fields.Recid.ToString());
				if(shop!=0)
					returnString.Append(",LShop.Shop=" + fields.Shop.ToString());
				returnString.Append(",LShop.ShopName='" + SqlText(fields.ShopName) + "'");
				returnString.Append(",LShop.InputStop=" + fields.InputStop.ToString());
				returnString.Append(",LShop.OpenDate=" + fields.OpenDate.ToString());
				returnString.Append(",LShop.OpenTime=" + fields.OpenTime.ToString());
				returnString.Append(",LShop.CloseDate=" + fields.CloseDate.ToString());
				returnString.Append(",LShop.CloseTime=" + fields.CloseTime.ToString());
				returnString.Append(",LShop.TestMode=" + fields.TestMode.ToString());
				returnString.Append(",LShop.LastSNo2=" + fields.LastSNo[1].ToString());
				returnString.Append(",LShop.LastSNo3=" + fields.LastSNo[2].ToString());
				returnString.Append(",LShop.LastSNo4=" + fields.LastSNo[3].ToString());
				returnString.Append(",LShop.Flg1=" + fields.Flg1.ToString());
				returnString.Append(",LShop.Flg2=" + fields.Flg2.ToString());
				returnString.Append(",LShop.Flg3=" + fields.Flg3.ToString());
				returnString.Append(",LShop.Flg4=" + fields.Flg4.ToString());
				returnString.Append(",LShop.Flg5=" + fields.Flg5.ToString());
				returnString.Append(",LShop.Flg6=" + fields.Flg6.ToString());
				returnString.Append(",LShop.Flg7=" + fields.Flg7.ToString());
				returnString.Append(",LShop.Flg8=" + fields.Flg8.ToString());
				returnString.Append(",LShop.Flg9=" + fields.Flg9.ToString());
				returnString.Append(",LShop.Flg10=" + fields.Flg10.ToString());
				returnString.Append(",LShop.Flg11=" + fields.Flg11.ToString());
				returnString.Append(",LShop.Flg12=" + fields.Flg12.ToString());
				returnString.Append(",LShop.Flg13=" + fields.Flg13.ToString());
				returnString.Append(",LShop.Flg14=" + fields.Flg14.ToString());
				returnString.Append(",LShop.Flg15=" + fields.Flg15.ToString());
				returnString.Append(",LShop.Flg16=" + fields.Flg16.ToString());
				returnString.Append(",LShop.Flg17=" + fields.SFormat.ToString());
				returnString.Append(",LShop.Flg18=" + fields.Flg18.ToString());
				returnString.Append(",LShop.Flg19=" + fields.Flg19.ToString());
				returnString.Append(",LShop.Flg20=" + fields.KReset.ToString());
				returnString.Append(",LShop.Flg21=" + fields.Flg21.ToString());
				returnString.Append(",LShop.Flg22=" + fields.Flg22.ToString());
				returnString.Append(",LShop.Flg23=" + fields.Preparation.ToString());
				returnString.Append(",LShop.Lang1=" + fields.Lang1.ToString());
				returnString.Append(",LShop.Lang2=" + fields.Lang2.ToString());
				returnString.Append(",LShop.Lang3=" + fields.Lang3.ToString());
				returnString.Append(",LShop.Lang4=" + fields.Lang4.ToString());
				returnString.Append(",LShop.Comment1='" + SqlText(fields.Comment1) + "'");
				returnString.Append(",LShop.Comment2='" + SqlText(fields.Comment2) + "'");
				returnString.Append(",LShop.Comment3='" + SqlText(fields.Comment3) + "'");
				returnString.Append(",LShop.Color='" + SqlText(fields.Color) + "'");
				returnString.Append(",LShop.CreateDate=" + fields.CreateDate.ToString());
				returnString.Append(",LShop.CreateTime=" + fields.CreateTime.ToString());
				returnString.Append(",LShop.CreateUser=" + fields.CreateUser.ToString());
				returnString.Append(",LShop.UpdateDate=" + fields.UpdateDate.ToString());
				returnString.Append(",LShop.UpdateTime=" + fields.UpdateTime.ToString());
				returnString.Append(",LShop.UpdateUser=" + fields.UpdateUser.ToString());

				returnString.Append(" Where LShop.Company=" + fields.Company.ToString());
				if(shop==0)
					returnString.Append("   And LShop.Shop=" + fields.Shop.ToString());
				else
					returnString.Append("   And LShop.Shop=" + shop.ToString());

				return returnString;
			}
			catch (Exception ex)
			{
				GetStatus = Bf.Errorlog(ex,"SQL="+returnString);
				throw ex;
			}
		}

		/// <summary>
		/// 전표번호(LastSNo1) 채번 : +1 갱신 후 다시 읽는다. (LCompany.UpdateLastSNo 와 같은 방식)
		/// Rx100s 주문번호, Rx170s 매입번호
		/// </summary>
		public bool UpdateInvoice(BData data,short company,short shop,ref int invoice)
		{
			StringBuilder sql = new StringBuilder("");
			try
			{
				sql.Append("Update LShop Set LShop.LastSNo1=LShop.LastSNo1 + 1");
				sql.Append(" Where LShop.Company=" + company);
				sql.Append(" And   LShop.Shop=" + shop);
				if(!data.Execute(sql.ToString()))
				{
					return false;
				}
				if(!Get(data,company,shop))
				{
					Bf.Putfile(Bf.EventType.EXCEPTION,"LShop.UpdateInvoice:LShop Get Error.Company=" + company + ".Shop=" + shop);
					return false;
				}
				if(F.LastSNo[0] > 99999999)
				{
					//최대값 초과 : 1 부터 다시 시작 (DB 에도 기록)
					sql = new StringBuilder("");
					sql.Append("Update LShop Set LShop.LastSNo1=1");
					sql.Append(" Where LShop.Company=" + company);
					sql.Append(" And   LShop.Shop=" + shop);
					if(!data.Execute(sql.ToString()))
					{
						return false;
					}
					F.LastSNo[0] = 1;
				}
				invoice = F.LastSNo[0];
				return true;
			}
			catch (Exception ex)
			{
				Bf.Errorlog(ex,"SQL=" + sql);
				throw ex;
			}
		}

		/// <summary>
		/// SQL 문자열 값의 작은따옴표 처리
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? "" : value.Replace("'", "''");
		}
	}
}
