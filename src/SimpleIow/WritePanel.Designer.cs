namespace CsDemo
{
    partial class WritePanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.Data = new System.Windows.Forms.Label();
            this.writeBtn = new System.Windows.Forms.Button();
            this.ht62 = new CsDemo.HexTextBox();
            this.ht60 = new CsDemo.HexTextBox();
            this.ht61 = new CsDemo.HexTextBox();
            this.ht54 = new CsDemo.HexTextBox();
            this.ht55 = new CsDemo.HexTextBox();
            this.ht56 = new CsDemo.HexTextBox();
            this.ht57 = new CsDemo.HexTextBox();
            this.ht58 = new CsDemo.HexTextBox();
            this.ht59 = new CsDemo.HexTextBox();
            this.ht35 = new CsDemo.HexTextBox();
            this.ht53 = new CsDemo.HexTextBox();
            this.ht52 = new CsDemo.HexTextBox();
            this.ht51 = new CsDemo.HexTextBox();
            this.ht50 = new CsDemo.HexTextBox();
            this.ht49 = new CsDemo.HexTextBox();
            this.ht47 = new CsDemo.HexTextBox();
            this.ht48 = new CsDemo.HexTextBox();
            this.ht46 = new CsDemo.HexTextBox();
            this.ht45 = new CsDemo.HexTextBox();
            this.ht43 = new CsDemo.HexTextBox();
            this.ht44 = new CsDemo.HexTextBox();
            this.ht41 = new CsDemo.HexTextBox();
            this.ht40 = new CsDemo.HexTextBox();
            this.ht39 = new CsDemo.HexTextBox();
            this.ht38 = new CsDemo.HexTextBox();
            this.ht37 = new CsDemo.HexTextBox();
            this.ht36 = new CsDemo.HexTextBox();
            this.ht42 = new CsDemo.HexTextBox();
            this.ht26 = new CsDemo.HexTextBox();
            this.ht27 = new CsDemo.HexTextBox();
            this.ht28 = new CsDemo.HexTextBox();
            this.ht29 = new CsDemo.HexTextBox();
            this.ht30 = new CsDemo.HexTextBox();
            this.ht31 = new CsDemo.HexTextBox();
            this.ht32 = new CsDemo.HexTextBox();
            this.ht33 = new CsDemo.HexTextBox();
            this.ht34 = new CsDemo.HexTextBox();
            this.ht25 = new CsDemo.HexTextBox();
            this.ht24 = new CsDemo.HexTextBox();
            this.ht23 = new CsDemo.HexTextBox();
            this.ht22 = new CsDemo.HexTextBox();
            this.ht21 = new CsDemo.HexTextBox();
            this.ht20 = new CsDemo.HexTextBox();
            this.ht19 = new CsDemo.HexTextBox();
            this.ht18 = new CsDemo.HexTextBox();
            this.ht16 = new CsDemo.HexTextBox();
            this.ht17 = new CsDemo.HexTextBox();
            this.ht15 = new CsDemo.HexTextBox();
            this.ht1 = new CsDemo.HexTextBox();
            this.ht9 = new CsDemo.HexTextBox();
            this.ht14 = new CsDemo.HexTextBox();
            this.ht13 = new CsDemo.HexTextBox();
            this.ht12 = new CsDemo.HexTextBox();
            this.ht10 = new CsDemo.HexTextBox();
            this.ht11 = new CsDemo.HexTextBox();
            this.ht8 = new CsDemo.HexTextBox();
            this.ht7 = new CsDemo.HexTextBox();
            this.ht6 = new CsDemo.HexTextBox();
            this.ht5 = new CsDemo.HexTextBox();
            this.ht4 = new CsDemo.HexTextBox();
            this.ht3 = new CsDemo.HexTextBox();
            this.ht2 = new CsDemo.HexTextBox();
            this.ht0 = new CsDemo.HexTextBox();
            this.ht_id = new CsDemo.HexTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Report ID";
            // 
            // Data
            // 
            this.Data.AutoSize = true;
            this.Data.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Data.Location = new System.Drawing.Point(3, 31);
            this.Data.Name = "Data";
            this.Data.Size = new System.Drawing.Size(34, 13);
            this.Data.TabIndex = 2;
            this.Data.Text = "Data";
            // 
            // writeBtn
            // 
            this.writeBtn.Location = new System.Drawing.Point(190, 263);
            this.writeBtn.Name = "writeBtn";
            this.writeBtn.Size = new System.Drawing.Size(103, 32);
            this.writeBtn.TabIndex = 65;
            this.writeBtn.Text = "&Write";
            this.writeBtn.UseVisualStyleBackColor = true;
            this.writeBtn.Click += new System.EventHandler(this.writeBtn_Click);
            // 
            // ht62
            // 
            this.ht62.Location = new System.Drawing.Point(228, 236);
            this.ht62.Name = "ht62";
            this.ht62.Size = new System.Drawing.Size(31, 21);
            this.ht62.TabIndex = 64;
            // 
            // ht60
            // 
            this.ht60.Location = new System.Drawing.Point(154, 236);
            this.ht60.Name = "ht60";
            this.ht60.Size = new System.Drawing.Size(31, 21);
            this.ht60.TabIndex = 62;
            // 
            // ht61
            // 
            this.ht61.Location = new System.Drawing.Point(191, 236);
            this.ht61.Name = "ht61";
            this.ht61.Size = new System.Drawing.Size(31, 21);
            this.ht61.TabIndex = 63;
            // 
            // ht54
            // 
            this.ht54.Location = new System.Drawing.Point(228, 209);
            this.ht54.Name = "ht54";
            this.ht54.Size = new System.Drawing.Size(31, 21);
            this.ht54.TabIndex = 56;
            // 
            // ht55
            // 
            this.ht55.Location = new System.Drawing.Point(262, 209);
            this.ht55.Name = "ht55";
            this.ht55.Size = new System.Drawing.Size(31, 21);
            this.ht55.TabIndex = 57;
            // 
            // ht56
            // 
            this.ht56.Location = new System.Drawing.Point(6, 236);
            this.ht56.Name = "ht56";
            this.ht56.Size = new System.Drawing.Size(31, 21);
            this.ht56.TabIndex = 58;
            // 
            // ht57
            // 
            this.ht57.Location = new System.Drawing.Point(43, 236);
            this.ht57.Name = "ht57";
            this.ht57.Size = new System.Drawing.Size(31, 21);
            this.ht57.TabIndex = 59;
            // 
            // ht58
            // 
            this.ht58.Location = new System.Drawing.Point(80, 236);
            this.ht58.Name = "ht58";
            this.ht58.Size = new System.Drawing.Size(31, 21);
            this.ht58.TabIndex = 60;
            // 
            // ht59
            // 
            this.ht59.Location = new System.Drawing.Point(117, 236);
            this.ht59.Name = "ht59";
            this.ht59.Size = new System.Drawing.Size(31, 21);
            this.ht59.TabIndex = 61;
            // 
            // ht35
            // 
            this.ht35.Location = new System.Drawing.Point(116, 155);
            this.ht35.Name = "ht35";
            this.ht35.Size = new System.Drawing.Size(31, 21);
            this.ht35.TabIndex = 37;
            // 
            // ht53
            // 
            this.ht53.Location = new System.Drawing.Point(190, 209);
            this.ht53.Name = "ht53";
            this.ht53.Size = new System.Drawing.Size(31, 21);
            this.ht53.TabIndex = 55;
            // 
            // ht52
            // 
            this.ht52.Location = new System.Drawing.Point(154, 209);
            this.ht52.Name = "ht52";
            this.ht52.Size = new System.Drawing.Size(31, 21);
            this.ht52.TabIndex = 54;
            // 
            // ht51
            // 
            this.ht51.Location = new System.Drawing.Point(116, 209);
            this.ht51.Name = "ht51";
            this.ht51.Size = new System.Drawing.Size(31, 21);
            this.ht51.TabIndex = 53;
            // 
            // ht50
            // 
            this.ht50.Location = new System.Drawing.Point(80, 209);
            this.ht50.Name = "ht50";
            this.ht50.Size = new System.Drawing.Size(31, 21);
            this.ht50.TabIndex = 52;
            // 
            // ht49
            // 
            this.ht49.Location = new System.Drawing.Point(43, 209);
            this.ht49.Name = "ht49";
            this.ht49.Size = new System.Drawing.Size(31, 21);
            this.ht49.TabIndex = 51;
            // 
            // ht47
            // 
            this.ht47.Location = new System.Drawing.Point(262, 182);
            this.ht47.Name = "ht47";
            this.ht47.Size = new System.Drawing.Size(31, 21);
            this.ht47.TabIndex = 49;
            // 
            // ht48
            // 
            this.ht48.Location = new System.Drawing.Point(6, 209);
            this.ht48.Name = "ht48";
            this.ht48.Size = new System.Drawing.Size(31, 21);
            this.ht48.TabIndex = 50;
            // 
            // ht46
            // 
            this.ht46.Location = new System.Drawing.Point(227, 182);
            this.ht46.Name = "ht46";
            this.ht46.Size = new System.Drawing.Size(31, 21);
            this.ht46.TabIndex = 48;
            // 
            // ht45
            // 
            this.ht45.Location = new System.Drawing.Point(190, 182);
            this.ht45.Name = "ht45";
            this.ht45.Size = new System.Drawing.Size(31, 21);
            this.ht45.TabIndex = 47;
            // 
            // ht43
            // 
            this.ht43.Location = new System.Drawing.Point(116, 182);
            this.ht43.Name = "ht43";
            this.ht43.Size = new System.Drawing.Size(31, 21);
            this.ht43.TabIndex = 45;
            // 
            // ht44
            // 
            this.ht44.Location = new System.Drawing.Point(154, 182);
            this.ht44.Name = "ht44";
            this.ht44.Size = new System.Drawing.Size(31, 21);
            this.ht44.TabIndex = 46;
            // 
            // ht41
            // 
            this.ht41.Location = new System.Drawing.Point(43, 182);
            this.ht41.Name = "ht41";
            this.ht41.Size = new System.Drawing.Size(31, 21);
            this.ht41.TabIndex = 43;
            // 
            // ht40
            // 
            this.ht40.Location = new System.Drawing.Point(6, 182);
            this.ht40.Name = "ht40";
            this.ht40.Size = new System.Drawing.Size(31, 21);
            this.ht40.TabIndex = 42;
            // 
            // ht39
            // 
            this.ht39.Location = new System.Drawing.Point(262, 155);
            this.ht39.Name = "ht39";
            this.ht39.Size = new System.Drawing.Size(31, 21);
            this.ht39.TabIndex = 41;
            // 
            // ht38
            // 
            this.ht38.Location = new System.Drawing.Point(227, 155);
            this.ht38.Name = "ht38";
            this.ht38.Size = new System.Drawing.Size(31, 21);
            this.ht38.TabIndex = 40;
            // 
            // ht37
            // 
            this.ht37.Location = new System.Drawing.Point(190, 155);
            this.ht37.Name = "ht37";
            this.ht37.Size = new System.Drawing.Size(31, 21);
            this.ht37.TabIndex = 39;
            // 
            // ht36
            // 
            this.ht36.Location = new System.Drawing.Point(153, 155);
            this.ht36.Name = "ht36";
            this.ht36.Size = new System.Drawing.Size(31, 21);
            this.ht36.TabIndex = 38;
            // 
            // ht42
            // 
            this.ht42.Location = new System.Drawing.Point(80, 182);
            this.ht42.Name = "ht42";
            this.ht42.Size = new System.Drawing.Size(31, 21);
            this.ht42.TabIndex = 44;
            // 
            // ht26
            // 
            this.ht26.Location = new System.Drawing.Point(80, 128);
            this.ht26.Name = "ht26";
            this.ht26.Size = new System.Drawing.Size(31, 21);
            this.ht26.TabIndex = 28;
            // 
            // ht27
            // 
            this.ht27.Location = new System.Drawing.Point(117, 128);
            this.ht27.Name = "ht27";
            this.ht27.Size = new System.Drawing.Size(31, 21);
            this.ht27.TabIndex = 29;
            // 
            // ht28
            // 
            this.ht28.Location = new System.Drawing.Point(153, 128);
            this.ht28.Name = "ht28";
            this.ht28.Size = new System.Drawing.Size(31, 21);
            this.ht28.TabIndex = 30;
            // 
            // ht29
            // 
            this.ht29.Location = new System.Drawing.Point(190, 128);
            this.ht29.Name = "ht29";
            this.ht29.Size = new System.Drawing.Size(31, 21);
            this.ht29.TabIndex = 31;
            // 
            // ht30
            // 
            this.ht30.Location = new System.Drawing.Point(228, 128);
            this.ht30.Name = "ht30";
            this.ht30.Size = new System.Drawing.Size(31, 21);
            this.ht30.TabIndex = 32;
            // 
            // ht31
            // 
            this.ht31.Location = new System.Drawing.Point(262, 128);
            this.ht31.Name = "ht31";
            this.ht31.Size = new System.Drawing.Size(31, 21);
            this.ht31.TabIndex = 33;
            // 
            // ht32
            // 
            this.ht32.Location = new System.Drawing.Point(6, 155);
            this.ht32.Name = "ht32";
            this.ht32.Size = new System.Drawing.Size(31, 21);
            this.ht32.TabIndex = 34;
            // 
            // ht33
            // 
            this.ht33.Location = new System.Drawing.Point(43, 155);
            this.ht33.Name = "ht33";
            this.ht33.Size = new System.Drawing.Size(31, 21);
            this.ht33.TabIndex = 35;
            // 
            // ht34
            // 
            this.ht34.Location = new System.Drawing.Point(80, 155);
            this.ht34.Name = "ht34";
            this.ht34.Size = new System.Drawing.Size(31, 21);
            this.ht34.TabIndex = 36;
            // 
            // ht25
            // 
            this.ht25.Location = new System.Drawing.Point(43, 128);
            this.ht25.Name = "ht25";
            this.ht25.Size = new System.Drawing.Size(31, 21);
            this.ht25.TabIndex = 27;
            // 
            // ht24
            // 
            this.ht24.Location = new System.Drawing.Point(6, 128);
            this.ht24.Name = "ht24";
            this.ht24.Size = new System.Drawing.Size(31, 21);
            this.ht24.TabIndex = 26;
            // 
            // ht23
            // 
            this.ht23.Location = new System.Drawing.Point(262, 101);
            this.ht23.Name = "ht23";
            this.ht23.Size = new System.Drawing.Size(31, 21);
            this.ht23.TabIndex = 25;
            // 
            // ht22
            // 
            this.ht22.Location = new System.Drawing.Point(228, 101);
            this.ht22.Name = "ht22";
            this.ht22.Size = new System.Drawing.Size(31, 21);
            this.ht22.TabIndex = 24;
            // 
            // ht21
            // 
            this.ht21.Location = new System.Drawing.Point(190, 101);
            this.ht21.Name = "ht21";
            this.ht21.Size = new System.Drawing.Size(31, 21);
            this.ht21.TabIndex = 23;
            // 
            // ht20
            // 
            this.ht20.Location = new System.Drawing.Point(154, 101);
            this.ht20.Name = "ht20";
            this.ht20.Size = new System.Drawing.Size(31, 21);
            this.ht20.TabIndex = 22;
            // 
            // ht19
            // 
            this.ht19.Location = new System.Drawing.Point(117, 101);
            this.ht19.Name = "ht19";
            this.ht19.Size = new System.Drawing.Size(31, 21);
            this.ht19.TabIndex = 21;
            // 
            // ht18
            // 
            this.ht18.Location = new System.Drawing.Point(79, 101);
            this.ht18.Name = "ht18";
            this.ht18.Size = new System.Drawing.Size(31, 21);
            this.ht18.TabIndex = 20;
            // 
            // ht16
            // 
            this.ht16.Location = new System.Drawing.Point(6, 101);
            this.ht16.Name = "ht16";
            this.ht16.Size = new System.Drawing.Size(31, 21);
            this.ht16.TabIndex = 18;
            // 
            // ht17
            // 
            this.ht17.Location = new System.Drawing.Point(43, 101);
            this.ht17.Name = "ht17";
            this.ht17.Size = new System.Drawing.Size(31, 21);
            this.ht17.TabIndex = 19;
            // 
            // ht15
            // 
            this.ht15.Location = new System.Drawing.Point(264, 74);
            this.ht15.Name = "ht15";
            this.ht15.Size = new System.Drawing.Size(31, 21);
            this.ht15.TabIndex = 17;
            // 
            // ht1
            // 
            this.ht1.Location = new System.Drawing.Point(43, 47);
            this.ht1.Name = "ht1";
            this.ht1.Size = new System.Drawing.Size(31, 21);
            this.ht1.TabIndex = 3;
            // 
            // ht9
            // 
            this.ht9.Location = new System.Drawing.Point(43, 74);
            this.ht9.Name = "ht9";
            this.ht9.Size = new System.Drawing.Size(31, 21);
            this.ht9.TabIndex = 11;
            // 
            // ht14
            // 
            this.ht14.Location = new System.Drawing.Point(227, 74);
            this.ht14.Name = "ht14";
            this.ht14.Size = new System.Drawing.Size(31, 21);
            this.ht14.TabIndex = 16;
            // 
            // ht13
            // 
            this.ht13.Location = new System.Drawing.Point(191, 74);
            this.ht13.Name = "ht13";
            this.ht13.Size = new System.Drawing.Size(31, 21);
            this.ht13.TabIndex = 15;
            // 
            // ht12
            // 
            this.ht12.Location = new System.Drawing.Point(154, 74);
            this.ht12.Name = "ht12";
            this.ht12.Size = new System.Drawing.Size(31, 21);
            this.ht12.TabIndex = 14;
            // 
            // ht10
            // 
            this.ht10.Location = new System.Drawing.Point(80, 74);
            this.ht10.Name = "ht10";
            this.ht10.Size = new System.Drawing.Size(31, 21);
            this.ht10.TabIndex = 12;
            // 
            // ht11
            // 
            this.ht11.Location = new System.Drawing.Point(116, 74);
            this.ht11.Name = "ht11";
            this.ht11.Size = new System.Drawing.Size(31, 21);
            this.ht11.TabIndex = 13;
            // 
            // ht8
            // 
            this.ht8.Location = new System.Drawing.Point(6, 74);
            this.ht8.Name = "ht8";
            this.ht8.Size = new System.Drawing.Size(31, 21);
            this.ht8.TabIndex = 10;
            // 
            // ht7
            // 
            this.ht7.Location = new System.Drawing.Point(262, 47);
            this.ht7.Name = "ht7";
            this.ht7.Size = new System.Drawing.Size(31, 21);
            this.ht7.TabIndex = 9;
            // 
            // ht6
            // 
            this.ht6.Location = new System.Drawing.Point(228, 47);
            this.ht6.Name = "ht6";
            this.ht6.Size = new System.Drawing.Size(31, 21);
            this.ht6.TabIndex = 8;
            // 
            // ht5
            // 
            this.ht5.Location = new System.Drawing.Point(191, 47);
            this.ht5.Name = "ht5";
            this.ht5.Size = new System.Drawing.Size(31, 21);
            this.ht5.TabIndex = 7;
            // 
            // ht4
            // 
            this.ht4.Location = new System.Drawing.Point(154, 47);
            this.ht4.Name = "ht4";
            this.ht4.Size = new System.Drawing.Size(31, 21);
            this.ht4.TabIndex = 6;
            // 
            // ht3
            // 
            this.ht3.Location = new System.Drawing.Point(117, 47);
            this.ht3.Name = "ht3";
            this.ht3.Size = new System.Drawing.Size(31, 21);
            this.ht3.TabIndex = 5;
            // 
            // ht2
            // 
            this.ht2.Location = new System.Drawing.Point(80, 47);
            this.ht2.Name = "ht2";
            this.ht2.Size = new System.Drawing.Size(31, 21);
            this.ht2.TabIndex = 4;
            // 
            // ht0
            // 
            this.ht0.Location = new System.Drawing.Point(6, 47);
            this.ht0.Name = "ht0";
            this.ht0.Size = new System.Drawing.Size(31, 21);
            this.ht0.TabIndex = 2;
            // 
            // ht_id
            // 
            this.ht_id.Location = new System.Drawing.Point(79, 8);
            this.ht_id.Name = "ht_id";
            this.ht_id.Size = new System.Drawing.Size(39, 20);
            this.ht_id.TabIndex = 1;
            // 
            // WritePanel
            // 
            this.Controls.Add(this.writeBtn);
            this.Controls.Add(this.ht62);
            this.Controls.Add(this.ht60);
            this.Controls.Add(this.ht61);
            this.Controls.Add(this.ht54);
            this.Controls.Add(this.ht55);
            this.Controls.Add(this.ht56);
            this.Controls.Add(this.ht57);
            this.Controls.Add(this.ht58);
            this.Controls.Add(this.ht59);
            this.Controls.Add(this.ht35);
            this.Controls.Add(this.ht53);
            this.Controls.Add(this.ht52);
            this.Controls.Add(this.ht51);
            this.Controls.Add(this.ht50);
            this.Controls.Add(this.ht49);
            this.Controls.Add(this.ht47);
            this.Controls.Add(this.ht48);
            this.Controls.Add(this.ht46);
            this.Controls.Add(this.ht45);
            this.Controls.Add(this.ht43);
            this.Controls.Add(this.ht44);
            this.Controls.Add(this.ht41);
            this.Controls.Add(this.ht40);
            this.Controls.Add(this.ht39);
            this.Controls.Add(this.ht38);
            this.Controls.Add(this.ht37);
            this.Controls.Add(this.ht36);
            this.Controls.Add(this.ht42);
            this.Controls.Add(this.ht26);
            this.Controls.Add(this.ht27);
            this.Controls.Add(this.ht28);
            this.Controls.Add(this.ht29);
            this.Controls.Add(this.ht30);
            this.Controls.Add(this.ht31);
            this.Controls.Add(this.ht32);
            this.Controls.Add(this.ht33);
            this.Controls.Add(this.ht34);
            this.Controls.Add(this.ht25);
            this.Controls.Add(this.ht24);
            this.Controls.Add(this.ht23);
            this.Controls.Add(this.ht22);
            this.Controls.Add(this.ht21);
            this.Controls.Add(this.ht20);
            this.Controls.Add(this.ht19);
            this.Controls.Add(this.ht18);
            this.Controls.Add(this.ht16);
            this.Controls.Add(this.ht17);
            this.Controls.Add(this.ht15);
            this.Controls.Add(this.ht1);
            this.Controls.Add(this.ht9);
            this.Controls.Add(this.ht14);
            this.Controls.Add(this.ht13);
            this.Controls.Add(this.ht12);
            this.Controls.Add(this.ht10);
            this.Controls.Add(this.ht11);
            this.Controls.Add(this.ht8);
            this.Controls.Add(this.ht7);
            this.Controls.Add(this.ht6);
            this.Controls.Add(this.ht5);
            this.Controls.Add(this.ht4);
            this.Controls.Add(this.ht3);
            this.Controls.Add(this.ht2);
            this.Controls.Add(this.ht0);
            this.Controls.Add(this.Data);
            this.Controls.Add(this.ht_id);
            this.Controls.Add(this.label1);
            this.Enabled = false;
            this.Name = "WritePanel";
            this.Size = new System.Drawing.Size(302, 302);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private HexTextBox ht_id;
        private System.Windows.Forms.Label Data;
        private HexTextBox ht0;
        private HexTextBox ht2;
        private HexTextBox ht3;
        private HexTextBox ht4;
        private HexTextBox ht5;
        private HexTextBox ht6;
        private HexTextBox ht7;
        private HexTextBox ht8;
        private HexTextBox ht11;
        private HexTextBox ht10;
        private HexTextBox ht12;
        private HexTextBox ht13;
        private HexTextBox ht14;
        private HexTextBox ht9;
        private HexTextBox ht1;
        private HexTextBox ht15;
        private HexTextBox ht17;
        private HexTextBox ht16;
        private HexTextBox ht18;
        private HexTextBox ht19;
        private HexTextBox ht20;
        private HexTextBox ht21;
        private HexTextBox ht22;
        private HexTextBox ht23;
        private HexTextBox ht24;
        private HexTextBox ht25;
        private HexTextBox ht34;
        private HexTextBox ht33;
        private HexTextBox ht32;
        private HexTextBox ht31;
        private HexTextBox ht30;
        private HexTextBox ht29;
        private HexTextBox ht28;
        private HexTextBox ht27;
        private HexTextBox ht26;
        private HexTextBox ht42;
        private HexTextBox ht36;
        private HexTextBox ht37;
        private HexTextBox ht38;
        private HexTextBox ht39;
        private HexTextBox ht40;
        private HexTextBox ht41;
        private HexTextBox ht44;
        private HexTextBox ht43;
        private HexTextBox ht45;
        private HexTextBox ht46;
        private HexTextBox ht48;
        private HexTextBox ht47;
        private HexTextBox ht49;
        private HexTextBox ht50;
        private HexTextBox ht51;
        private HexTextBox ht52;
        private HexTextBox ht53;
        private HexTextBox ht35;
        private HexTextBox ht59;
        private HexTextBox ht58;
        private HexTextBox ht57;
        private HexTextBox ht56;
        private HexTextBox ht55;
        private HexTextBox ht54;
        private HexTextBox ht61;
        private HexTextBox ht60;
        private HexTextBox ht62;
        private System.Windows.Forms.Button writeBtn;
    }
}
