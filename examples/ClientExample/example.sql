-- Example data for ClientExample: company 131, shop 1, user 13101 (password 1310), its terminal UD01,
-- the list layouts of the customer search (Sheet 0300) and the bank search (Sheet 0900), codes (預金種別),
-- a menu, customers, banks and goods with barcodes.
--   mariadb -h 127.0.0.1 -P 3307 -u ifpos -pifpos ifpos < examples/ClientExample/example.sql
Delete From LCompany Where Company=131;
Insert Into LCompany (Company, CompanyName, LastCustNo) Values (131, '例示レストラン', 2);
Delete From LShop Where Company=131;
Insert Into LShop (Company, Shop, ShopName) Values (131, 1, '本店');
Delete From LUser Where UserCode=13101;
Insert Into LUser (UserCode, Name, Company, Shop, Password, PasswordDate, `Rank`) Values (13101, '例示 担当', 131, 1, '1310', 20991231, 9);
Delete From LTerminal Where TermId='UD01';
Insert Into LTerminal (TermId, Company, Shop) Values ('UD01', 131, 1);
Delete From LCodebook Where Company=131 And (Key1=151 Or (Key1=10 And Key2=151));
Insert Into LCodebook (Company, Key1, Key2, CName) Values (131, 10, 151, '預金種別'), (131, 151, 1, '普通'), (131, 151, 2, '当座'), (131, 151, 4, '貯蓄');
Delete From LMenu Where Company=131 And MenuId='M131';
Insert Into LMenu (Company, MenuId, MenuPage, MenuSeq, Color, Title, Attr, CallFunction, CallPath, Param, Memo, TooltipText) Values
 (131, 'M131', 1, 0, 'B', '受付', 0, 0, '', '', '', ''), (131, 'M131', 1, 1, 'R', '注文', 0, 101, 'G101', 'F5', '', '注文を入力します'),
 (131, 'M131', 1, 2, 'B', '会計', 0, 102, 'G102', 'F6', '', ''), (131, 'M131', 2, 0, 'B', '管理', 0, 0, '', '', '', ''),
 (131, 'M131', 2, 1, 'G', '売上', 0, 201, 'G201', '', '', '');
Delete From LSetting Where SCompany=131 And SSection='Sheet';
Insert Into LSetting (SCompany, SSection, SKey1, SKey2, SValue) Values
 (131, 'Sheet', '0300', 'Fields01', '顧客№,CustNo,60,T,C'), (131, 'Sheet', '0300', 'Fields02', '氏名,Name,160,T,L'),
 (131, 'Sheet', '0300', 'Fields03', '連絡先,Tel,180,T,L'), (131, 'Sheet', '0300', 'Fields04', '住所,Address,220,T,L'),
 (131, 'Sheet', '0300', 'Fields05', '登録店,Shop,80,T,L'), (131, 'Sheet', '0300', 'Fields06', 'ランク,Rank,60,T,C'),
 (131, 'Sheet', '0300', 'Fields07', '更新,Update,120,T,C'),
 (131, 'Sheet', '0900', 'Fields01', '銀行,Bank,50,T,R'), (131, 'Sheet', '0900', 'Fields02', '銀行名,BankName,160,T,L'),
 (131, 'Sheet', '0900', 'Fields03', '支店,Shop,50,T,R'), (131, 'Sheet', '0900', 'Fields04', '支店名,ShopName,160,T,L');
Delete From ICustomer Where Company=131;
Insert Into ICustomer (Company, CustNo, Shop, PName, PNamex, JZip, JAddress1, JAddress2, JTel, CName, CZip, CAddress1) Values
 (131, 1, 1, '山田 太郎', 'ヤマダ タロウ', '113-0001', '東京都文京区白山1-1', 'ハイツ101', '03-1111-2222', '株式会社例示', '105-0011', '東京都港区芝公園4-2'),
 (131, 2, 1, '山本 花子', 'ヤマモト ハナコ', '150-0001', '東京都渋谷区神宮前2-2', '', '03-3333-4444', '', '', '');
Delete From LBank Where Bank In (9901, 9902);
Insert Into LBank (Bank, Shop, BankNamex, BankName, ShopNamex, ShopName) Values
 (9901, 1, 'レイジギンコウ', '例示銀行', 'ホンテン', '本店'), (9901, 2, 'レイジギンコウ', '例示銀行', 'シブヤ', '渋谷支店'), (9902, 1, 'サンプルシンキン', 'サンプル信金', 'ホンテン', '本店');
Delete From LGoods Where Company=131;
Insert Into LGoods (Company, Goods, GoodsName, FillerX2) Values (131, 1, '生ビール', '4901234567894'), (131, 2, '烏龍茶', '4901234567900');
