/*
 * Edits a table of room-matching rules and applies them to rooms held by the main form. Each rule
 * key is a ';'-separated list of conditions such as has_exit[n] or !random[3]. Its value is a list
 * of alternative texts, each a '|'-separated list of name:value settings. The edit handlers keep
 * the two list boxes and two text boxes in step with the lists table, and Save and Load write and
 * read that table as setter XML. Start tests every rule against each selected room with
 * MatchesConditions in sorted key order, picks one text at random for each match and writes its
 * settings into the room.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;

namespace Genesis
{
	/// <summary>
	/// Holds the rule table in its own lists field; rooms are changed only when Start runs.
	/// </summary>
	public class formSetter : System.Windows.Forms.Form
	{
		/// <summary>
		/// Only the Shift key code is declared; AddCondition reads it through GetKeyState.
		/// </summary>
		private enum VirtualKeyStates: int
		{
			VK_SHIFT = 0x10,
		}
		#region DLLImports
		/// <summary>
		/// GetKeyState returns a short whose high-order bit is set while the key is down, so a
		/// pressed key gives a negative value.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern short GetKeyState (VirtualKeyStates nVirtKey);
		#endregion

		/// <summary>
		/// Main form that supplies the room selection, the exits, the property type names and the
		/// validate, redraw and saved-state calls used by Start and MatchesConditions.
		/// </summary>
		private formMain parent;

        /// <summary>
        /// Maps each condition string to an ArrayList of value strings. Keys are unique, and Load
        /// adds with Hashtable.Add, so a file with a repeated trigger throws.
        /// </summary>
        private Hashtable lists;
        private System.Windows.Forms.MenuItem menuConditionRandom;
        private System.Windows.Forms.MenuItem menuConditionExitInvisible;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTipInfo;
        /// <summary>
        /// Shared by GetRandomItem and the random[] condition test.
        /// </summary>
        private Random rand;
        private System.Windows.Forms.ListBox listConditions;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ListBox listTexts;
        private System.Windows.Forms.TextBox textCondition;
        private System.Windows.Forms.TextBox textContents;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonSaveText;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.SaveFileDialog fileSave;
        private System.Windows.Forms.OpenFileDialog fileOpen;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonCondition;
        private System.Windows.Forms.ContextMenu menuCondition;
        private System.Windows.Forms.MenuItem menuConditionExit;
        private System.Windows.Forms.MenuItem menuConditionProperty;
		private System.Windows.Forms.MenuItem menuConditionAny;
        private System.Windows.Forms.Button buttonStart;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The rule table starts empty, so Start refuses to run until a text has been saved or a
        /// file loaded.
        /// </summary>
        public formSetter(formMain p)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            parent = p;
            rand = new Random();
            lists = new Hashtable();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            this.components = new System.ComponentModel.Container();
            this.listConditions = new System.Windows.Forms.ListBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.listTexts = new System.Windows.Forms.ListBox();
            this.textCondition = new System.Windows.Forms.TextBox();
            this.textContents = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonSaveText = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.fileSave = new System.Windows.Forms.SaveFileDialog();
            this.fileOpen = new System.Windows.Forms.OpenFileDialog();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonCondition = new System.Windows.Forms.Button();
            this.menuCondition = new System.Windows.Forms.ContextMenu();
            this.menuConditionExit = new System.Windows.Forms.MenuItem();
            this.menuConditionExitInvisible = new System.Windows.Forms.MenuItem();
            this.menuConditionProperty = new System.Windows.Forms.MenuItem();
            this.menuConditionAny = new System.Windows.Forms.MenuItem();
            this.menuConditionRandom = new System.Windows.Forms.MenuItem();
            this.buttonSet = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // listConditions
            // 
            this.listConditions.Enabled = false;
            this.listConditions.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listConditions.HorizontalScrollbar = true;
            this.listConditions.ItemHeight = 14;
            this.listConditions.Location = new System.Drawing.Point(12, 64);
            this.listConditions.Name = "listConditions";
            this.listConditions.ScrollAlwaysVisible = true;
            this.listConditions.Size = new System.Drawing.Size(254, 256);
            this.listConditions.TabIndex = 0;
            this.toolTipInfo.SetToolTip(this.listConditions, "List of all conditions. Each of these will be checked once for each room.");
            this.listConditions.SelectedIndexChanged += new System.EventHandler(this.listConditions_SelectedIndexChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonClose.Location = new System.Drawing.Point(448, 296);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(80, 24);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "&Close";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonStart.Location = new System.Drawing.Point(536, 296);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(80, 24);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "S&tart";
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // listTexts
            // 
            this.listTexts.Enabled = false;
            this.listTexts.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listTexts.ItemHeight = 14;
            this.listTexts.Location = new System.Drawing.Point(270, 25);
            this.listTexts.Name = "listTexts";
            this.listTexts.ScrollAlwaysVisible = true;
            this.listTexts.Size = new System.Drawing.Size(344, 88);
            this.listTexts.TabIndex = 3;
            this.toolTipInfo.SetToolTip(this.listTexts, "Per room that matches the condition, one of these will be picked and applied.");
            this.listTexts.SelectedIndexChanged += new System.EventHandler(this.listTexts_SelectedIndexChanged);
            // 
            // textCondition
            // 
            this.textCondition.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textCondition.Location = new System.Drawing.Point(12, 25);
            this.textCondition.Name = "textCondition";
            this.textCondition.Size = new System.Drawing.Size(252, 20);
            this.textCondition.TabIndex = 4;
            this.textCondition.TextChanged += new System.EventHandler(this.textCondition_TextChanged);
            // 
            // textContents
            // 
            this.textContents.Enabled = false;
            this.textContents.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textContents.Location = new System.Drawing.Point(272, 132);
            this.textContents.Multiline = true;
            this.textContents.Name = "textContents";
            this.textContents.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textContents.Size = new System.Drawing.Size(274, 158);
            this.textContents.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Condition";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(272, 116);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Value";
            // 
            // buttonSaveText
            // 
            this.buttonSaveText.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonSaveText.Location = new System.Drawing.Point(552, 131);
            this.buttonSaveText.Name = "buttonSaveText";
            this.buttonSaveText.Size = new System.Drawing.Size(64, 20);
            this.buttonSaveText.TabIndex = 9;
            this.buttonSaveText.Text = "&Save";
            this.buttonSaveText.Click += new System.EventHandler(this.buttonSaveText_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonSave.Location = new System.Drawing.Point(360, 296);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(80, 24);
            this.buttonSave.TabIndex = 10;
            this.buttonSave.Text = "&Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonLoad
            // 
            this.buttonLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonLoad.Location = new System.Drawing.Point(272, 296);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(80, 24);
            this.buttonLoad.TabIndex = 11;
            this.buttonLoad.Text = "&Load";
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonNew.Location = new System.Drawing.Point(132, 5);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(64, 20);
            this.buttonNew.TabIndex = 12;
            this.buttonNew.Text = "&New";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonCondition
            // 
            this.buttonCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCondition.Location = new System.Drawing.Point(202, 5);
            this.buttonCondition.Name = "buttonCondition";
            this.buttonCondition.Size = new System.Drawing.Size(64, 20);
            this.buttonCondition.TabIndex = 13;
            this.buttonCondition.Text = "Condition";
            this.buttonCondition.Click += new System.EventHandler(this.buttonCondition_Click);
            // 
            // menuCondition
            // 
            this.menuCondition.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuConditionExit,
            this.menuConditionExitInvisible,
            this.menuConditionProperty,
            this.menuConditionAny,
            this.menuConditionRandom});
            // 
            // menuConditionExit
            // 
            this.menuConditionExit.Index = 0;
            this.menuConditionExit.Text = "&Exit";
            this.menuConditionExit.Click += new System.EventHandler(this.menuConditionExit_Click);
            // 
            // menuConditionExitInvisible
            // 
            this.menuConditionExitInvisible.Index = 1;
            this.menuConditionExitInvisible.Text = "E&xit (Invisible)";
            this.menuConditionExitInvisible.Click += new System.EventHandler(this.menuConditionExitInvisible_Click);
            // 
            // menuConditionProperty
            // 
            this.menuConditionProperty.Index = 2;
            this.menuConditionProperty.Text = "&Property";
            this.menuConditionProperty.Click += new System.EventHandler(this.menuConditionProperty_Click);
            // 
            // menuConditionAny
            // 
            this.menuConditionAny.Index = 3;
            this.menuConditionAny.Text = "&Any";
            this.menuConditionAny.Click += new System.EventHandler(this.menuConditionAny_Click);
            // 
            // menuConditionRandom
            // 
            this.menuConditionRandom.Index = 4;
            this.menuConditionRandom.Text = "&Random";
            this.menuConditionRandom.Click += new System.EventHandler(this.menuConditionRandom_Click);
            // 
            // buttonSet
            // 
            this.buttonSet.Location = new System.Drawing.Point(552, 183);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(64, 20);
            this.buttonSet.TabIndex = 14;
            this.buttonSet.Text = "Set";
            this.buttonSet.UseVisualStyleBackColor = true;
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Conditions";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(272, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Values";
            // 
            // formSetter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(626, 328);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.buttonCondition);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonSaveText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textContents);
            this.Controls.Add(this.textCondition);
            this.Controls.Add(this.listTexts);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.listConditions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formSetter";
            this.ShowInTaskbar = false;
            this.Text = "Room Setter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formSetter_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void setListItem()
        {
        }

        /// <summary>
        /// Rebuilds the condition list from the table's keys in sorted order and selects the entry
        /// equal to s, or nothing when s is no key. The list is only ever enabled here, never
        /// disabled.
        /// </summary>
        private void LoadLists(string s)
        {
            listConditions.BeginUpdate();
            listConditions.Items.Clear();
            // The value list is cleared too, since its entries were those of the previous
            // selection.
            listTexts.Items.Clear();
            if (lists.Count > 0)
                listConditions.Enabled = true;
            int index;
            // Keys are copied out and sorted because Hashtable enumeration order is unspecified;
            // buttonStart_Click sorts the same way, so rules are listed and applied in one order.
            ArrayList lkeys = new ArrayList();
            foreach (DictionaryEntry line in lists)
            {
                lkeys.Add(line.Key);
            }
            lkeys.Sort();
            foreach (string line in lkeys)
            {
                index = listConditions.Items.Add(line);
                if (line == s)
                    listConditions.SelectedIndex = index;
            }
            listConditions.EndUpdate();
        }

        /// <summary>
        /// Shows the texts stored for condition, or none when it is not a key. The list is enabled
        /// once it has an entry.
        /// </summary>
        private void LoadTexts(string condition)
        {
            ArrayList aList;
            if (lists.ContainsKey(condition))
            {
                aList = (ArrayList)lists[condition];
            }
            else
            {
                aList = new ArrayList();
            }
            if (aList.Count > 0)
                listTexts.Enabled = true;
            listTexts.BeginUpdate();
            listTexts.Items.Clear();
            foreach (string line in aList)
            {
                listTexts.Items.Add(line);
            }
            listTexts.EndUpdate();
        }

        /// <summary>
        /// Joins s onto d with one space and no leading space: "" then "A hall." then "It is cold."
        /// gives "A hall. It is cold.".
        /// </summary>
        private string AddText(string d, string s)
        {
            if (d.Length == 0)
                d = s;
            else
                d += " " + s;
            return d;
        }

        /// <summary>
        /// Stores the value box under the key in the condition box. The key's list is fetched, or
        /// created and put in the table at once, and a text already present is rejected. A text
        /// selected in the value list is removed first, so editing a selected entry replaces it,
        /// with the new text going to the end. The duplicate check runs before that removal, so
        /// saving a selected text unchanged reports that it already exists.
        /// </summary>
        private void buttonSaveText_Click(object sender, System.EventArgs e)
        {
            if (textCondition.Text.Length == 0)
            {
                MessageBox.Show("There is no condition to add this text to.", "Genesis",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            ArrayList aList;

            if (lists.ContainsKey(textCondition.Text))
            {
                aList = (ArrayList)lists[textCondition.Text];
            }
            else
            {
                aList = new ArrayList();
                lists.Add(textCondition.Text, aList);
            }

            if (lists.ContainsKey(textCondition.Text))
            {
                aList = (ArrayList)lists[textCondition.Text];
            }
            else
                aList = new ArrayList();

            if (aList.Contains(textContents.Text))
            {
                MessageBox.Show("This text already exists", "Genesis",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (listTexts.SelectedIndex != -1)
            {
                aList.Remove(listTexts.SelectedItem);
            }
            aList.Add(textContents.Text);

            lists[textCondition.Text] = aList;
            // LoadLists re-selects the condition so it stays highlighted, and LoadTexts shows its
            // updated values.
            LoadLists(textCondition.Text);
            LoadTexts(textCondition.Text);

            // Clearing and focusing the value box readies it for another alternative under the
            // same condition.
            textContents.Text = "";
            textContents.Focus();
        }

        /// <summary>
        /// Enables value entry once a condition is typed; the box is not disabled again when the
        /// condition is emptied.
        /// </summary>
        private void textCondition_TextChanged(object sender, System.EventArgs e)
        {
            if (textCondition.Text.Length > 0)
            {
                textContents.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the selected condition and value into the edit boxes so that Save replaces that
        /// value.
        /// </summary>
        private void listTexts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            textCondition.Text = (string)listConditions.SelectedItem;
            textContents.Text = (string)listTexts.SelectedItem;
        }

        /// <summary>
        /// Selecting a condition shows its values and puts its key in the condition box for
        /// editing.
        /// </summary>
        private void listConditions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            LoadTexts((string)listConditions.SelectedItem);
            textCondition.Text = (string)listConditions.SelectedItem;
        }

        /// <summary>
        /// Replaces the whole table from a .gsl file, asking first when rules already exist. Each
        /// condition element under a setter element gives one key from its trigger child and one
        /// value per text child. The last trigger in a condition wins, and a condition with no
        /// trigger gets the key "".
        /// </summary>
        private void buttonLoad_Click(object sender, System.EventArgs e)
        {
            if (lists.Count > 0 &&
                MessageBox.Show("Are you sure you want to load a setter list?", "Genesis",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            fileOpen.AddExtension = true;
            fileOpen.CheckFileExists = true;
            fileOpen.DefaultExt = ".gsl";
            fileOpen.Filter = "Setter list (*.gsl)|*.gsl";
            fileOpen.Multiselect = false;
            fileOpen.ShowReadOnly = false;
            fileOpen.ValidateNames = true;
            if (fileOpen.ShowDialog() == DialogResult.Cancel)
                return;
            // The table is replaced before the file is read, so an exception from Load or Add
            // leaves it empty or partly filled.
            lists = new Hashtable();
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external DTDs or entities while
            // loading.
            doc.XmlResolver = null;
            doc.Load(fileOpen.FileName);
            XmlNodeList ns = doc.GetElementsByTagName("setter");
            ArrayList conds;
            string cond;
            foreach (XmlNode n in ns)
            {
                foreach (XmlNode cn in n.ChildNodes)
                {
                    switch (cn.Name)
                    {
                        case "condition":
                            conds = new ArrayList();
                            cond = "";
                            foreach (XmlNode c in cn.ChildNodes)
                            {
                                switch (c.Name)
                                {
                                    case "trigger":
                                        cond = c.InnerText;
                                        break;
                                    case "text":
                                        conds.Add(c.InnerText);
                                        break;
                                }
                            }
                            lists.Add(cond, conds);
                            break;
                    }
                }
            }
            // No condition is selected after loading, and both edit boxes are cleared.
            LoadLists("");
            textContents.Text = "";
            textCondition.Text = "";
        }

        /// <summary>
        /// Writes the table in the layout buttonLoad_Click reads: one condition element per key
        /// with a trigger child and one text child per value. Conditions come out in Hashtable
        /// order, not sorted.
        /// </summary>
        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            fileSave.AddExtension = true;
            fileSave.DefaultExt = ".gsl";
            fileSave.Filter = "Setter list (*.gsl)|*.gsl";
            fileSave.OverwritePrompt = true;
            fileSave.ValidateNames = true;
            if (fileSave.ShowDialog() == DialogResult.Cancel)
                return;
            XmlTextWriter x = new XmlTextWriter(fileSave.FileName, System.Text.Encoding.UTF8);
            x.Formatting = Formatting.Indented;
            x.Indentation = 4;
            x.IndentChar = ' ';
            // The XML declaration is written as raw text, since WriteStartDocument is not called.
            x.WriteRaw("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            x.WriteStartElement("setter");
            foreach (DictionaryEntry line in lists)
            {
                x.WriteStartElement("condition");
                WriteXMLValue(x, "trigger", (string)line.Key);
                foreach (string l in (ArrayList)line.Value)
                {
                    WriteXMLValue(x, "text", l);
                }
                x.WriteEndElement();
            }
            x.WriteEndElement();
            x.Close();
        }

        /// <summary>
        /// Writes &lt;n&gt;v&lt;/n&gt;. WriteString escapes characters such as &amp; and &lt; in v,
        /// so such values survive a save and load.
        /// </summary>
        private void WriteXMLValue(XmlTextWriter x, string n, string v)
        {
            x.WriteStartElement(n);
            x.WriteString(v);
            x.WriteEndElement();
        }

        /// <summary>
        /// Next(0, Count) yields 0 to Count-1, for example 0, 1 or 2 for three texts. An empty list
        /// gives index 0, and the indexer throws.
        /// </summary>
        private string GetRandomItem(ArrayList l)
        {
            return (string)l[rand.Next(0, l.Count)];
        }

        /// <summary>
        /// Clears both edit boxes for a new condition; list selections are left as they are.
        /// </summary>
        private void buttonNew_Click(object sender, System.EventArgs e)
        {
            textCondition.Text = "";
            textContents.Text = "";
            textCondition.Focus();
        }

        private void menuConditionExit_Click(object sender, System.EventArgs e)
        {
            AddCondition("has_exit[]");
        }

        /// <summary>
        /// Opens the condition menu just under the button's lower-left corner.
        /// </summary>
        private void buttonCondition_Click(object sender, System.EventArgs e)
        {
            menuCondition.Show(
                buttonCondition,
                new Point(0, buttonCondition.Height)
                );
        }

        private void menuConditionProperty_Click(object sender, System.EventArgs e)
        {
            AddCondition("has_property[]");
        }

		/// <summary>
		/// Any conditions always match, so each one gets a distinct number to stay a separate key.
		/// i starts at 1 and rises past every key any[i] already in the table: with any[1] and
		/// any[2] present, any[3] is added. Only whole keys are compared, not any[] parts inside
		/// combined keys.
		/// </summary>
		private void menuConditionAny_Click(object sender, EventArgs e)
		{
			int i = 1;
			bool taken = true;
			while (taken)
			{
				taken = false;
				if (lists.ContainsKey("any[" + i.ToString() + "]"))
					taken = true;
				if (taken)
					i++;
			}
			AddCondition("any[" + i.ToString() + "]");
		}

        /// <summary>
        /// Applies the rules to the selected rooms, or to every room when none is selected. A
        /// selection made here is cleared again at the end. For each matching rule one text is
        /// drawn, and its pairs are applied to the room.
        /// </summary>
        private void buttonStart_Click(object sender, System.EventArgs e)
        {
            if (lists.Count == 0)
            {
                MessageBox.Show("You have not defined any conditions yet.",
                    "Genesis", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            bool selectedAll = false;
            if (parent.Selected.Count == 0)
            {
                selectedAll = true;
                parent.SelectAll();
            }
            formProgress progress = new formProgress();
            progress.labelDescription.Text = "Setting room properties...";
            progress.barProgress.Minimum = 0;
            progress.barProgress.Maximum = parent.Selected.Count;
            progress.Show();
            // DoEvents lets the progress window paint before the loop keeps the UI thread busy.
            System.Windows.Forms.Application.DoEvents();
            string longText;
            string name;
            string value;
            Array pairs;
            ArrayList values;
            Array entry;
            Array parts;
            ArrayList sortedKeys = new ArrayList();
            foreach (DictionaryEntry line in lists)
                sortedKeys.Add(line.Key);
            sortedKeys.Sort();
            foreach (Room r in parent.Selected)
            {
                longText = "";
                foreach (string line in sortedKeys)
                {
                    values = (ArrayList)lists[line];
                    if (MatchesConditions(r, line))
                    {
                        value = GetRandomItem(values);
                        // A text beginning with "null", in any case, applies nothing, so it can
                        // serve as a do-nothing alternative. With texts A, B and null, a matching
                        // room gets nothing about one time in three.
                        if (!value.ToLower().StartsWith("null"))
                        {
                            pairs = value.Split('|');
                            foreach (string pair in pairs)
                            {
                                // Only the first two ':' pieces are used, so "long:Note: wet" sets
                                // long to "Note"; a pair with no ':' is skipped.
                                parts = pair.Split(':');
                                if (parts.Length >= 2)
                                {
                                    name = (string)parts.GetValue(0);
                                    value = (string)parts.GetValue(1);
                                    // Names are compared case-sensitively. short and template are
                                    // set directly, so when several matching rules set them, the
                                    // last key in sorted order wins.
                                    switch (name)
                                    {
                                        case "short":
                                            r.setProperty(name, value);
                                            break;
                                        case "template":
                                            r.setProperty(name, value);
                                            break;
                                        case "long":
                                            longText = AddText(longText, value);
                                            break;
                                        default:
                                            // "name:a^b" becomes AddItemToList(name, "a", "b"),
                                            // and pieces after a second '^' are dropped. Values
                                            // without '^' go to setProperty.
                                            entry = value.Split('^');
                                            if (entry.Length >= 2)
                                            {
                                                r.AddItemToList(name, (string)entry.GetValue(0), (string)entry.GetValue(1));
                                            }
                                            else
                                                r.setProperty(name, value);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Long text gathered from all matching rules is set once per room. A room whose
                // rules gave no long piece keeps its existing long property.
                if (longText.Length > 0)
                {
                    Console.WriteLine("Did room " + r.id.ToString());
                    r.setProperty("long", longText);
                }
                parent.ValidateRoom(r.id);
                progress.barProgress.Value++;
            }
            progress.Close();
            // Clears the selection only when this run made it, leaving a user's selection in
            // place; the map is then redrawn and marked unsaved.
            if (selectedAll)
                parent.ClearSelected();
            parent.Redraw(true);
            parent.Saved = false;
            System.Media.SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Returns true only when every ';'-separated condition holds. Each segment should be an
        /// optional '!', a statement name and a bracketed parameter of word characters and ':'. An
        /// unknown statement leaves matched false. Example: "has_exit[n];!random[4]" holds for a
        /// room with an exit n when rand.Next(4) is not 0, about three times in four.
        /// </summary>
        private bool MatchesConditions(Room r, string conditionlist)
        {
            string statement, para;
            System.Text.RegularExpressions.Regex reg =
                new System.Text.RegularExpressions.Regex(@"([!]*)(\w*)\[([\w:]*)\]");
            System.Text.RegularExpressions.Match regm;
            Array conditions;
            Array parts;
            bool matched = false;
            bool negated = false;
            conditions = conditionlist.Split(';');
            foreach (string condition in conditions)
            {
                regm = reg.Match(condition);
                // When a segment does not fit the pattern, matched and negated keep their values
                // from the previous segment. On the first segment both are false, so the list
                // fails, as an empty condition string does.
                if (regm.Success)
                {
                    // The pattern has three capture groups, so Groups holds four entries with the
                    // whole match at index 0. Each successful match therefore takes the Count == 4
                    // branch.
                    if (regm.Groups.Count == 3)
                    {
                        statement = regm.Groups[1].Value;
                        para = regm.Groups[2].Value;
                    }
                    else if (regm.Groups.Count == 4)
                    {
                        // Only a single '!' negates; "!!any[1]" is read as not negated.
                        if (regm.Groups[1].Value == "!")
                            negated = true;
                        else
                            negated = false;
                        statement = regm.Groups[2].Value;
                        para = regm.Groups[3].Value;
                    }
                    else
                        return false;
                    // matched starts false, and a condition fails when matched ends equal to
                    // negated. A plain condition must therefore set matched to true, and a negated
                    // one must leave it false.
                    matched = false;
                    switch (statement)
                    {
                        case "random":
                            // random[n] matches with chance 1/n, so random[4] matches when Next(4)
                            // returns 0. random[1] and random[0] always match, since Next returns
                            // 0 for both. An empty or non-numeric parameter, such as the random[]
                            // the menu inserts, makes Convert.ToInt32 throw.
                            if (rand.Next(Convert.ToInt32(para)) == 0)
                                matched = true;
                            else
                                Console.WriteLine("did not match with " + r.id.ToString());
                            break;
                        case "has_exit":
                            // Unless the parameter splits into exactly two parts, it is a
                            // direction, and any exit with that direction on this room's end
                            // matches. With two parts, only the second part "invis" can match, as
                            // in has_exit[n:invis].
                            parts = para.Split(':');
                            if (parts.Length != 2)
                                foreach (Exit e in parent.exits)
                                {
                                    if (e.idFrom == r.id && e.dirFrom == para ||
                                        e.idTo == r.id && e.dirTo == para)
                                    {
                                        matched = true;
                                        // This break leaves the exit loop only; the case ends at
                                        // the later break.
                                        break;
                                    }
                                    else
                                        matched = false;
                                }
                            else
                                foreach (Exit e in parent.exits)
                                {
                                    // An exit counts on its From side when it leaves this room and
                                    // on its To side when it arrives here; invFrom or invTo is
                                    // tested for that side.
                                    if (e.idFrom == r.id && e.dirFrom == (string)parts.GetValue(0))
                                    {
                                        if ((string)parts.GetValue(1) == "invis")
                                        {
                                            if (e.invFrom)
                                            {
                                                matched = true;
                                                break;
                                            }
                                            else
                                                matched = false;
                                        }
                                    }
                                    else if (e.idTo == r.id && e.dirTo == (string)parts.GetValue(0) &&
                                        (string)parts.GetValue(1) == "invis")
                                    {
                                        if (e.invTo)
                                        {
                                            matched = true;
                                            break;
                                        }
                                        else
                                            matched = false;
                                    }
                                }
                            break;
						case "has_property":
							// has_property[key:value] matches when the custom property parsed by
							// classMain.GetMultiHash has key with exactly that value. Without
							// exactly one ':', matched stays false.
							parts = para.Split(':');
							if (parts.Length != 2)
								break;
							Hashtable custom = classMain.GetMultiHash(r.getProperty("custom"));
							if (!custom.ContainsKey(parts.GetValue(0)) ||
								((string)custom[parts.GetValue(0)] != (string)parts.GetValue(1)))
							{
								matched = false;
								break;
							}
							matched = true;
							break;
                        // any[] always matches, so !any[] never does.
                        case "any":
                            matched = true;
                            break;
                    }// end switch
                }
                // A plain condition fails when matched is false, and a negated one when it is
                // true; the first failure ends the test.
                if (matched == negated)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on every close, including the Close button, and cancels the close when the user
        /// answers No.
        /// </summary>
        private void formSetter_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            DialogResult x = MessageBox.Show("Are you sure you want to close the Room Setter?", "Genesis",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (x == DialogResult.No)
                e.Cancel = true;
        }

        private void menuConditionRandom_Click(object sender, System.EventArgs e)
        {
            AddCondition("random[]");
        }

        /// <summary>
        /// Places the caret one character from the end, inside the empty brackets.
        /// </summary>
        private void AddCondition(string c)
        {
            AddCondition(c, 1);
        }

        /// <summary>
        /// Appends c to the condition box, adding a ';' after existing text and a '!' first when
        /// Shift is held. It then puts the caret moveback characters from the end, so the parameter
        /// can be typed in place.
        /// </summary>
        private void AddCondition(string c, int moveback)
        {
            if (textCondition.Text != "")
                textCondition.Text += ";";
            if (GetKeyState(VirtualKeyStates.VK_SHIFT) < 0)
                textCondition.Text += "!";
            textCondition.Text += c;
            textCondition.SelectionStart = textCondition.Text.Length - moveback;
            textCondition.Focus();
        }

        private void menuConditionExitInvisible_Click(object sender, System.EventArgs e)
        {
            // Moving back 7 puts the caret before ":invis]", where the direction is typed.
            AddCondition("has_exit[:invis]", 7);
        }

        /// <summary>
        /// Offers short, long and the main form's property type names in lowercase, then appends
        /// the chosen name and value to the value box.
        /// </summary>
        private void buttonSet_Click(object sender, System.EventArgs e)
        {
            formSetProperty sp = new formSetProperty();
            sp.comboName.Items.Clear();
            sp.comboName.Items.Add("short");
            sp.comboName.Items.Add("long");
            foreach (string l in parent.PropertyTypeList)
                sp.comboName.Items.Add(l.ToLower());
            if (sp.ShowDialog() == DialogResult.Cancel)
                return;
            AddSetProperty(sp.comboName.Text, sp.textValue.Text);
        }

        /// <summary>
        /// Builds the '|'-separated name:value format that buttonStart_Click splits: adding
        /// template:x and then short:Hall gives "template:x|short:Hall".
        /// </summary>
        private void AddSetProperty(string name, string value)
        {
            if (textContents.Text.Length > 0)
                textContents.Text += "|";
            textContents.Text += name + ":" + value;
            textContents.SelectionLength = textContents.Text.Length;
        }
    }
}
