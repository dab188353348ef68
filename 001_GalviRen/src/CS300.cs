using System;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;
using GalviRen.Data;
using GalviRen.Interface;

namespace GalviRen
{
    //*************************************************
    //* 顧客登録・編集 (GCS100 を載せ、Cs300 で読み Cs320 で登録する)
    //*************************************************
    public class CS300 : Form
    {
        private GCS100 gCS100 = new GCS100();
        private Button buttonUpdate = new Button();
        private Button buttonCancel = new Button();
        private Uc _uc = new Uc();
        private ICustomer.StructICustomer _iCustomer = new ICustomer.StructICustomer();

        public CS300()
        {
            Panel panelData = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            panelData.Controls.Add(this.gCS100);
            panelButtons.Controls.AddRange(new Control[] { this.buttonUpdate, this.buttonCancel });
            this.buttonUpdate.Text = "登録(&U)";
            this.buttonUpdate.SetBounds(216, 5, 100, 30);
            this.buttonUpdate.Click += new EventHandler(this.buttonUpdate_Click);
            this.buttonCancel.Text = "終了(&E)";
            this.buttonCancel.SetBounds(320, 5, 100, 30);
            this.buttonCancel.Click += delegate { this.Close(); };
            this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize);
            this.Text = "顧客登録";
            this.ClientSize = new Size(428, 600);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { panelData, panelButtons });
        }

        // update: 既存顧客の編集 / mode: 1 新規 2 編集 / custNo: 編集する顧客
        public void Start(bool update, int mode, int custNo)
        {
            this.Show();
            this.gCS100.Initialize();
            _iCustomer.Company = Global.Company;
            _iCustomer.Shop = Global.Shop;
            if (update && custNo != 0)
            {
                Cs300i cs300i = new Cs300i();
                cs300i.t.CustNoF = custNo;
                cs300i.t.CustNoT = custNo;
                cs300i.t.B = _uc.SetHeader("Cs300", GalviRen.Forms.App.FunctionID.CUSTOMER_VIEW);
                string reply = new ToServer().Online(cs300i.Cs300tToString());
                cs300i.Cs300hToStruct(reply.Replace("/LF", ""));
                if (cs300i.h.B.ResultType != "") { UForm.Message(this, cs300i.h.B); return; }
                _iCustomer = cs300i.h.Data;
                this.Text = "顧客編集  顧客№ : " + custNo.ToString(Global.EditOrderNo);
            }
            this.gCS100.SetData(ref _iCustomer);
            this.gCS100.DisplayOnly = false;    // 新規・編集とも入力できるようにする (デザイナでは表示のみ)
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.gCS100.Check(true)) return;
                this.gCS100.GetData(ref _iCustomer);
                Cs320i cs320i = new Cs320i();
                cs320i.t.Function = 1;
                cs320i.t.Duplicate = 1;
                cs320i.t.Data = _iCustomer;
                cs320i.t.B = _uc.SetHeader("Cs320", GalviRen.Forms.App.FunctionID.CUSTOMER_VIEW);
                cs320i.Cs320hToStruct(new ToServer().Online(cs320i.Cs320tToString()));
                if (cs320i.h.B.ResultType != "") { UForm.Message(this, cs320i.h.B); return; }
                UForm.MessageInformation(this, "顧客№ : " + cs320i.h.Data.CustNo.ToString(Global.EditOrderNo) + " を登録しました。");
                this.Close();
            }
            catch (Exception ex)
            {
                UForm.MessageError(this, ex);
            }
        }
    }
}
