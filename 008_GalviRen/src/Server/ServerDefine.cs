namespace GalviRen.Server
{
    /// <summary>ライセンス処理モード (Lic100)</summary>
    public enum MODENO
    {
        SEARCH_U,       // 照会（ユーザーサーバー）
        SEARCH_L,       // 照会（ライセンスサーバー）
        UPDATE_L,       // ライセンス登録（ユーザーサーバー）
        UPDATE_LL,      // ライセンス登録（ライセンスサーバー）
        UPDATE_S,       // シリアル登録（ユーザーサーバー）
        UPDATE_LS,      // シリアル登録（ライセンスサーバー）
    }

    /// <summary>エラー番号（名前の数字が番号）</summary>
    public enum ERRORNO
    {
        e701 = 701,
        e9701 = 9701,
        s9702 = 9702,
        e9703 = 9703,
        s9999 = 9999,
    }

    /// <summary>端末区分（CSLogin.Terminal = Baset.ExecuteMode）</summary>
    public enum ExecModeKbn
    {
        Hht = 2,
        Anz = 3,
        POS = 4,
        VirtualPos = 5,
    }

    public class INormal
    {
        /// <summary>実行モード</summary>
        public enum ExecMode
        {
            Normal = 0,
        }
    }

    public class RALNONOConstant
    {
        /// <summary>表示フラグ (OnlineDefine.Display)</summary>
        public enum OnOff
        {
            ON = 1,
        }
    }
}
