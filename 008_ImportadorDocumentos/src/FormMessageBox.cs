/*
 * Shows a message with one to three caller-labelled buttons and records the pressed one in
 * Globales.gBoxResult before closing. The constructor sets the caption and message, keeps the form
 * on top and picks a formButtons overload by mBoxType; any other mBoxType value adds no buttons.
 * The designer declares button1 to button3 but never creates them, so each overload builds and
 * wires the buttons it needs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Importador_Documentos
{
    public partial class FormMessageBox : Form
    {
        private const int buttonSpace = 28;
        /// <summary>
        /// textOp2 and textOp3 default to empty and are read only by the two- and three-option
        /// types.
        /// </summary>
        public FormMessageBox(mBoxType type, string caption, string message,
                                string textOp1, string textOp2 = "", string textOp3 = "")
        {
            InitializeComponent();

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.TopMost = true;

            this.Text = caption;
            lblMessage.Text = message;

            switch (type)
            {
                case mBoxType.OneOption:
                    formButtons(textOp1);
                    break;
                case mBoxType.TwoOptions:
                    formButtons(textOp1, textOp2);
                    break;
                case mBoxType.ThreeOptions:
                    formButtons(textOp1, textOp2, textOp3);
                    break;
            }
        }

        /// <summary>
        /// All overloads share one layout: each button is 91 wide at y 90 with the rightmost at x
        /// 250, and each earlier button sits 97 further left (91 width plus a 6 gap). Two buttons
        /// therefore use x 153 and 250, and three use 56, 153 and 250.
        /// </summary>
        private void formButtons(string textOp)
        {
            button1 = new Button();
            button1.Location = new System.Drawing.Point(250, 90);
            button1.Text = textOp;
            button1.Size = new System.Drawing.Size(91, 23);
            button1.Click += new System.EventHandler(this.button1_Click);
            Controls.Add(button1);
        }

        private void formButtons(string textOp1, string textOp2)
        {
            button1 = new Button();
            button1.Location = new System.Drawing.Point(153, 90);
            button1.Text = textOp1;
            button1.Size = new System.Drawing.Size(91, 23);
            button1.Click += new System.EventHandler(this.button1_Click);
            Controls.Add(button1);

            button2 = new Button();
            button2.Location = new System.Drawing.Point(250, 90);
            button2.Text = textOp2;
            button2.Size = new System.Drawing.Size(91, 23);
            button2.Click += new System.EventHandler(this.button2_Click);
            Controls.Add(button2);
        }

        private void formButtons(string textOp1, string textOp2, string textOp3)
        {
            button1 = new Button();
            button1.Location = new System.Drawing.Point(56, 90);
            button1.Text = textOp1;
            button1.Size = new System.Drawing.Size(91, 23);
            button1.Click += new System.EventHandler(this.button1_Click);
            Controls.Add(button1);

            button2 = new Button();
            button2.Location = new System.Drawing.Point(153, 90);
            button2.Text = textOp2;
            button2.Size = new System.Drawing.Size(91, 23);
            button2.Click += new System.EventHandler(this.button2_Click);
            Controls.Add(button2);

            button3 = new Button();
            button3.Location = new System.Drawing.Point(250, 90);
            button3.Text = textOp3;
            button3.Size = new System.Drawing.Size(91, 23);
            button3.Click += new System.EventHandler(this.button3_Click);
            Controls.Add(button3);
        }

        /// <summary>
        /// The choice is reported only through the shared Globales.gBoxResult, not through
        /// DialogResult, so it has to be read after this form closes and before another box
        /// overwrites it.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Globales.gBoxResult = mBoxResults.Op1;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Globales.gBoxResult = mBoxResults.Op2;
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Globales.gBoxResult = mBoxResults.Op3;
            this.Close();
        }
    }
}
