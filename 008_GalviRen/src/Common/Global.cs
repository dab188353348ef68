using System.Drawing;

namespace GalviRen.Common
{
    //*************************************************
    //* 共通変数
    //*************************************************
    public static class Global
    {
        // 電文の項目区切り (数値に加算して文字列にするので string)
        public static string SplitChar = "\t";

        // 会社・店舗
        public static short Company = 1;
        public static short Shop = 1;
        public static short HeadShop = 700;

        // 動作環境（System.ini）
        public static int Os;
        public static int GF_Function;
        public static bool BatchRun = false;
        public static string Temp = "";
        public static string DocumentBase = "";
        public static string Document = "";

        // 端末区分（Baset.ExecuteMode）
        public class ExecuteMode
        {
            public const short Terminal = 2;
        }

        // バックアップサービス（Common.ini [BackupService]）
        public static bool BackupCenter = false;
        public static bool BackupLocalSync = false;
        public static string GlobalUserid = "";

        // システム名
        public static string SystemName = "iFPos";

        // 保守用パスワード (この版のソースには値がない。GetPassword と一致することはない)
        public static string PasswordFix = null;
        public static string Password { get { return PasswordFix; } }

        // 番号の表示書式
        public static string EditShop = "000";
        public static string EditOrderNo = "0000";
        public static string EditOrderNo2 = "00";
        public static string EditOrderNo3 = "00";
        public static string EditGoods = "0000";
        public static string EditUser = "0000";
        public static string EditCompany = "000";
        public static string EditUNo = "000000";

        // 複数の会社を扱うか (false: 会社は入力させない)
        public static bool Companys = false;

        //*************************************************
        //* 画面 (クライアント)
        //*************************************************
        // 既定のフォント
        public static string DefaultFontName = "MS UI Gothic";
        public static float DefaultFontSize = 9F;
        public static Font DefaultFont
        {
            get { return new Font(DefaultFontName, DefaultFontSize, FontStyle.Regular, GraphicsUnit.Point, 128); }
        }

        // 画面のスタイル (0: 標準, 1・2: テーマ)
        public static int Style = 0;

        // 色
        public static Color FormBackColor = SystemColors.Control;
        public static Color DisableBackColor = SystemColors.Control;
        public static Color Input3DNormalColor = SystemColors.ControlText;    // タイトルの文字
        public static Color Input3DFocusColor = Color.Blue;                   // フォーカスのあるタイトル
        public static Color Input3DForceColor = Color.Blue;                   // 入力必須のタイトル
        public static Color SheetSelectionBackColor = Color.FromArgb(255, 255, 192);
        public static Color SheetHeaderForeColor = SystemColors.ControlText;
        public static Color SystemForeColor = Color.White;                    // システム名の表示
        public static Color SystemMouseEnter = Color.RoyalBlue;
        public static Color SystemMouseLeave = Color.Navy;
        public static Color UserForeColor = Color.White;                      // 担当者の表示
        public static Color UserMouseEnter = Color.RoyalBlue;
        public static Color UserMouseLeave = Color.Navy;

        // 入力の動作
        public static bool InputHighLight = true;       // 入力必須のタイトルを色付け
        public static bool GF_EasyInput = false;        // 選択時に音を鳴らす
        public static bool RealCheck = false;           // 入力中にチェックする
        public static bool Test = false;                // テスト時 (時計・キー状態を止める)

        // メッセージ
        public static string MESSAGE_Q_End = "終了してもよろしいですか？";
        public static string MESSAGE_I_011 = "入力内容に誤りがあります。ステータスバーの内容を確認して下さい。";
        public static string MESSAGE_I_802 = "メニューから処理を選択して下さい。";
        public static string MESSAGE_I_803 = "ダブルクリックで内容を表示します。右クリックでメニューを表示します。";
    }
}
