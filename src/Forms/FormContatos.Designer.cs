namespace Mensageiro.Shared.Forms
{
    partial class FormContatos
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormContatos));
            this.GridForclis = new System.Windows.Forms.DataGridView();
            this.ComboPesquisa = new System.Windows.Forms.ComboBox();
            this.TextPesquisa = new System.Windows.Forms.TextBox();
            this.LabelForcli = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.GridContatos = new System.Windows.Forms.DataGridView();
            this.ButtonAdicionar = new System.Windows.Forms.Button();
            this.ButtonRemover = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.GridForclis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridContatos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // GridForclis
            // 
            this.GridForclis.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridForclis.Location = new System.Drawing.Point(12, 27);
            this.GridForclis.Name = "GridForclis";
            this.GridForclis.ReadOnly = true;
            this.GridForclis.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridForclis.Size = new System.Drawing.Size(382, 368);
            this.GridForclis.TabIndex = 0;
            this.GridForclis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridForclis_KeyDown);
            // 
            // ComboPesquisa
            // 
            this.ComboPesquisa.FormattingEnabled = true;
            this.ComboPesquisa.Location = new System.Drawing.Point(12, 405);
            this.ComboPesquisa.Name = "ComboPesquisa";
            this.ComboPesquisa.Size = new System.Drawing.Size(121, 21);
            this.ComboPesquisa.TabIndex = 4;
            // 
            // TextPesquisa
            // 
            this.TextPesquisa.Location = new System.Drawing.Point(139, 405);
            this.TextPesquisa.Name = "TextPesquisa";
            this.TextPesquisa.Size = new System.Drawing.Size(255, 20);
            this.TextPesquisa.TabIndex = 5;
            // 
            // LabelForcli
            // 
            this.LabelForcli.AutoSize = true;
            this.LabelForcli.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelForcli.Image = global::Mensageiro.Shared.Properties.Resources.user_go;
            this.LabelForcli.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LabelForcli.Location = new System.Drawing.Point(12, 9);
            this.LabelForcli.Name = "LabelForcli";
            this.LabelForcli.Size = new System.Drawing.Size(183, 15);
            this.LabelForcli.TabIndex = 9;
            this.LabelForcli.Text = "     Clientes e Fornecedores";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(416, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 15);
            this.label2.TabIndex = 11;
            this.label2.Text = "Contatos";
            // 
            // GridContatos
            // 
            this.GridContatos.AllowUserToDeleteRows = false;
            this.GridContatos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridContatos.Location = new System.Drawing.Point(400, 27);
            this.GridContatos.Name = "GridContatos";
            this.GridContatos.ReadOnly = true;
            this.GridContatos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GridContatos.Size = new System.Drawing.Size(286, 213);
            this.GridContatos.TabIndex = 12;
            // 
            // ButtonAdicionar
            // 
            this.ButtonAdicionar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonAdicionar.Image = global::Mensageiro.Shared.Properties.Resources.add;
            this.ButtonAdicionar.Location = new System.Drawing.Point(400, 401);
            this.ButtonAdicionar.Name = "ButtonAdicionar";
            this.ButtonAdicionar.Size = new System.Drawing.Size(93, 26);
            this.ButtonAdicionar.TabIndex = 8;
            this.ButtonAdicionar.Text = "Adicionar";
            this.ButtonAdicionar.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ButtonAdicionar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ButtonAdicionar.UseVisualStyleBackColor = true;
            // 
            // ButtonRemover
            // 
            this.ButtonRemover.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonRemover.Image = global::Mensageiro.Shared.Properties.Resources.delete_icon;
            this.ButtonRemover.Location = new System.Drawing.Point(499, 401);
            this.ButtonRemover.Name = "ButtonRemover";
            this.ButtonRemover.Size = new System.Drawing.Size(84, 26);
            this.ButtonRemover.TabIndex = 15;
            this.ButtonRemover.Text = "Remover";
            this.ButtonRemover.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ButtonRemover.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Image = global::Mensageiro.Shared.Properties.Resources.check_box;
            this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Location = new System.Drawing.Point(400, 243);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(174, 15);
            this.label1.TabIndex = 17;
            this.label1.Text = "     Contatos Selecionados";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(400, 261);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(286, 134);
            this.listBox1.TabIndex = 18;
            // 
            // ButtonOK
            // 
            this.ButtonOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonOK.Image = global::Mensageiro.Shared.Properties.Resources.accept;
            this.ButtonOK.Location = new System.Drawing.Point(601, 401);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(85, 26);
            this.ButtonOK.TabIndex = 20;
            this.ButtonOK.Text = "Confirmar";
            this.ButtonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(400, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // FormContatos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 439);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ButtonRemover);
            this.Controls.Add(this.GridContatos);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LabelForcli);
            this.Controls.Add(this.ButtonAdicionar);
            this.Controls.Add(this.TextPesquisa);
            this.Controls.Add(this.ComboPesquisa);
            this.Controls.Add(this.GridForclis);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormContatos";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Contatos ";
            ((System.ComponentModel.ISupportInitialize)(this.GridForclis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridContatos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView GridForclis;
        private System.Windows.Forms.ComboBox ComboPesquisa;
        private System.Windows.Forms.TextBox TextPesquisa;
        private System.Windows.Forms.Button ButtonAdicionar;
        private System.Windows.Forms.Label LabelForcli;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView GridContatos;
        private System.Windows.Forms.Button ButtonRemover;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.PictureBox pictureBox1;

        
    }
}
