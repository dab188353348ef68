using System;
using System.Drawing;
using System.Windows.Forms;

using GalviRen.Common;
using GalviRen.Data;

namespace GalviRen
{
    //*************************************************
    //* 宛名印刷 (GEnvelope を載せる。mode 1 封筒 2 葉書)
    //*************************************************
    public class CSCustomer : Form
    {
        private GEnvelope gEnvelope = new GEnvelope();
        private Label labelMessage = new Label();
        private Button buttonPrint = new Button();
        private Button buttonExcel = new Button();
        private int _mode = 1;

        public CSCustomer()
        {
            this.gEnvelope.Location = new Point(4, 4);
            this.gEnvelope.Action += delegate(object sender, ActionEventArgs e) { this.labelMessage.Text = e.Message; };
            this.labelMessage.SetBounds(4, 168, 456, 20);
            this.buttonPrint.Text = "印刷(&P)";
            this.buttonPrint.SetBounds(256, 192, 100, 30);
            this.buttonPrint.Click += delegate { this.gEnvelope.ExecuteUpdate(GalviRen.Forms.Login.User.F.User, GalviRen.Forms.Login.User.F.Password, _mode, 1); };
            this.buttonExcel.Text = "Excel(&X)";
            this.buttonExcel.SetBounds(360, 192, 100, 30);
            this.buttonExcel.Click += delegate { this.gEnvelope.ExecuteUpdate(GalviRen.Forms.Login.User.F.User, GalviRen.Forms.Login.User.F.Password, _mode, 7); };
            this.Font = new Font(Global.DefaultFontName, Global.DefaultFontSize);
            this.ClientSize = new Size(464, 228);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.AddRange(new Control[] { this.gEnvelope, this.labelMessage, this.buttonPrint, this.buttonExcel });
        }

        public void Start(Form owner, int mode, ICustomer.StructICustomer iCustomer, object option)
        {
            _mode = mode;
            this.Text = mode == 1 ? "封筒印刷" : "葉書印刷";
            this.Owner = owner;
            this.Show();
            this.gEnvelope.Initialize();
            this.gEnvelope.SetData(iCustomer);
        }
    }
}
