/*
 * Holds the map as three lists. rooms and exits hold the data, and exits refer to rooms by id.
 * Selected holds the same Room objects as rooms. LoadMap and SaveMap move the lists to and from an
 * XML file. Edits go through ValidateRoom, which marks a room, and then Redraw, which invalidates
 * only the marked rooms or the whole panel. panelMap_Paint draws everything from RoomRect's grid,
 * shifted by the scroll position, and the mouse handler reverses that shift to find the room
 * clicked. The Saved property keeps the window title in step with the file name and the unsaved
 * state.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Genesis
{
	/// <summary>
	/// The main window: the map of rooms and exits, the selected rooms, and the tools working on them.
	/// </summary>
	public class formMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Filled by LoadMap. Each exit names its rooms by id, and FindRoom looks them up when
		/// painting.
		/// </summary>
		public ArrayList rooms = new ArrayList();
		public ArrayList exits = new ArrayList();
		/// <summary>
		/// Paint and the mouse handler test membership by reference, so only Room objects taken
		/// from rooms belong here.
		/// </summary>
		public ArrayList Selected = new ArrayList();
		/// <summary>
		/// Names of the room properties other than short and long that the map holds.
		/// </summary>
		public ArrayList PropertyTypeList = new ArrayList(new string[] { "template", "custom" });
		/// <summary>
		/// An empty name means the map has no file yet, so the first Save asks for one.
		/// </summary>
		private string fileName = "";
		/// <summary>
		/// Change this through Saved, not directly, so the title follows.
		/// </summary>
		private bool saved = true;

		private System.Windows.Forms.MainMenu menuMain;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuFileOpen;
		private System.Windows.Forms.MenuItem menuFileSave;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuEditSelectAll;
		private System.Windows.Forms.MenuItem menuEditClearSelection;
		private System.Windows.Forms.MenuItem menuTools;
		private System.Windows.Forms.MenuItem menuToolsSetter;
		private System.Windows.Forms.Panel panelMap;
		private System.Windows.Forms.OpenFileDialog fileOpen;
		private System.Windows.Forms.SaveFileDialog fileSave;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public formMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The field already starts true. The call goes through the setter so the title is
			// written when the window opens.
			Saved = true;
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
			this.menuMain = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileOpen = new System.Windows.Forms.MenuItem();
			this.menuFileSave = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuEditSelectAll = new System.Windows.Forms.MenuItem();
			this.menuEditClearSelection = new System.Windows.Forms.MenuItem();
			this.menuTools = new System.Windows.Forms.MenuItem();
			this.menuToolsSetter = new System.Windows.Forms.MenuItem();
			this.panelMap = new System.Windows.Forms.Panel();
			this.fileOpen = new System.Windows.Forms.OpenFileDialog();
			this.fileSave = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// menuMain
			// 
			this.menuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuFile,
			this.menuEdit,
			this.menuTools});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuFileOpen,
			this.menuFileSave});
			this.menuFile.Text = "&File";
			// 
			// menuFileOpen
			// 
			this.menuFileOpen.Index = 0;
			this.menuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuFileOpen.Text = "&Open...";
			this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
			// 
			// menuFileSave
			// 
			this.menuFileSave.Index = 1;
			this.menuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuFileSave.Text = "&Save";
			this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuEditSelectAll,
			this.menuEditClearSelection});
			this.menuEdit.Text = "&Edit";
			// 
			// menuEditSelectAll
			// 
			this.menuEditSelectAll.Index = 0;
			this.menuEditSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.menuEditSelectAll.Text = "Select &all";
			this.menuEditSelectAll.Click += new System.EventHandler(this.menuEditSelectAll_Click);
			// 
			// menuEditClearSelection
			// 
			this.menuEditClearSelection.Index = 1;
			this.menuEditClearSelection.Text = "&Clear selection";
			this.menuEditClearSelection.Click += new System.EventHandler(this.menuEditClearSelection_Click);
			// 
			// menuTools
			// 
			this.menuTools.Index = 2;
			this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuToolsSetter});
			this.menuTools.Text = "&Tools";
			// 
			// menuToolsSetter
			// 
			this.menuToolsSetter.Index = 0;
			this.menuToolsSetter.Text = "&Room Setter...";
			this.menuToolsSetter.Click += new System.EventHandler(this.menuToolsSetter_Click);
			// 
			// panelMap
			// 
			this.panelMap.AutoScroll = true;
			this.panelMap.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelMap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMap.Name = "panelMap";
			this.panelMap.TabIndex = 0;
			this.panelMap.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMap_Paint);
			this.panelMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelMap_MouseDown);
			// 
			// fileOpen
			// 
			this.fileOpen.Filter = "Genesis map (*.xml)|*.xml|All files (*.*)|*.*";
			// 
			// fileSave
			// 
			this.fileSave.DefaultExt = ".xml";
			this.fileSave.Filter = "Genesis map (*.xml)|*.xml";
			// 
			// formMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.panelMap);
			this.Menu = this.menuMain;
			this.Name = "formMain";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formMain_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// False while the map has changes not written to its file; shown in the title.
		/// </summary>
		public bool Saved
		{
			get { return saved; }
			set
			{
				saved = value;
				// For fileName "C:\maps\keep.xml" with changes not yet saved, the title reads
				// "Genesis - keep.xml *".
				Text = "Genesis - " + (fileName == "" ? "untitled" : Path.GetFileName(fileName)) + (saved ? "" : " *");
			}
		}

		public void SelectAll()
		{
			Selected.Clear();
			// Copies the references at this moment, so rooms added later are not selected.
			Selected.AddRange(rooms);
			Redraw(true);
		}

		public void ClearSelected()
		{
			Selected.Clear();
			Redraw(true);
		}

		/// <summary>
		/// Re-checks a changed room (it needs a short name), notes its other property names in
		/// PropertyTypeList, and marks it for the next Redraw.
		/// </summary>
		public void ValidateRoom(int id)
		{
			Room r = FindRoom(id);
			// An id with no room is ignored.
			if (r == null)
				return;
			// A false value makes panelMap_Paint draw the room's border in red.
			r.valid = r.getProperty("short").Length > 0;
			// Names are only ever added, so the list also keeps names that no room holds any more.
			foreach (string name in r.properties.Keys)
				if (name != "short" && name != "long" && !PropertyTypeList.Contains(name))
					PropertyTypeList.Add(name);
			// This only marks the room, and the caller must still call Redraw for the change to
			// show.
			r.redraw = true;
		}

		/// <summary>
		/// Repaints the whole map (all, also sizing its scroll area) or only the rooms marked
		/// for the redraw.
		/// </summary>
		public void Redraw(bool all)
		{
			Size size = new Size(0, 0);
			foreach (Room r in rooms)
			{
				Rectangle rect = RoomRect(r);
				// Grows the scroll area to the farthest room plus a 20-pixel margin. A room at
				// x=2, y=1 gives the rectangle (240,90,90,40), so the size becomes at least
				// 350×150.
				size = new Size(Math.Max(size.Width, rect.Right + 20), Math.Max(size.Height, rect.Bottom + 20));
				// AutoScrollPosition is negative when the panel is scrolled. Adding it turns map
				// coordinates into panel coordinates, and the extra pixel on each side covers the
				// border pen.
				rect.Offset(panelMap.AutoScrollPosition);
				rect.Inflate(1, 1);
				if (!all && r.redraw)
					panelMap.Invalidate(rect);
				// Cleared for every room, even on a full redraw, so no mark lingers into the next
				// partial one.
				r.redraw = false;
			}
			if (all)
			{
				panelMap.AutoScrollMinSize = size;
				panelMap.Invalidate();
			}
		}

		private Room FindRoom(int id)
		{
			// Linear search, so with duplicate ids the first room wins.
			foreach (Room r in rooms)
				if (r.id == id)
					return r;
			return null;
		}

		private Rectangle RoomRect(Room r)
		{
			// Each grid cell is 110×70 and holds a 90×40 box, after a 20-pixel margin. For
			// example, x=0, y=0 gives (20,20) and x=1 gives (130,20).
			return new Rectangle(20 + r.x * 110, 20 + r.y * 70, 90, 40);
		}

		private void panelMap_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The shift lets everything below draw in map coordinates.
			g.TranslateTransform(panelMap.AutoScrollPosition.X, panelMap.AutoScrollPosition.Y);
			// Exits are drawn first so the room boxes cover the line ends. Each line joins the box
			// centres at (45,20), and exits that name a missing room are skipped.
			foreach (Exit x in exits)
			{
				Room a = FindRoom(x.idFrom), b = FindRoom(x.idTo);
				if (a != null && b != null)
					g.DrawLine(Pens.Gray, RoomRect(a).Location + new Size(45, 20), RoomRect(b).Location + new Size(45, 20));
			}
			foreach (Room r in rooms)
			{
				Rectangle rect = RoomRect(r);
				g.FillRectangle(Selected.Contains(r) ? Brushes.LightSkyBlue : Brushes.White, rect);
				g.DrawRectangle(r.valid ? Pens.Black : Pens.Red, rect);
				g.DrawString(r.id + "\n" + r.getProperty("short"), Font, Brushes.Black, rect);
			}
		}

		/// <summary>
		/// A click selects the room under the mouse (or none); Ctrl+click adds or removes it.
		/// </summary>
		private void panelMap_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Reverses Paint's shift so the point can be tested against RoomRect.
			Point p = new Point(e.X - panelMap.AutoScrollPosition.X, e.Y - panelMap.AutoScrollPosition.Y);
			Room hit = null;
			// When boxes overlap, the last matching room in the list wins.
			foreach (Room r in rooms)
				if (RoomRect(r).Contains(p))
					hit = r;
			// Every room that may lose its highlight is marked now, before the selection changes.
			foreach (Room r in Selected)
				r.redraw = true;
			// Without Ctrl the click replaces the selection, so a click on empty space clears it.
			// With Ctrl a selected room is removed, and any other room is added.
			if ((Control.ModifierKeys & Keys.Control) == 0)
				Selected.Clear();
			else if (Selected.Contains(hit))
			{
				Selected.Remove(hit);
				hit.redraw = true;
				// Clearing hit keeps the block below from adding the room back.
				hit = null;
			}
			if (hit != null)
			{
				Selected.Add(hit);
				hit.redraw = true;
			}
			Redraw(false);
		}

		/// <summary>
		/// Reads a map: map > room (id, x, y; property elements with a name) and exit (from,
		/// dirfrom, to, dirto, invfrom, invto).
		/// </summary>
		private void LoadMap(string f)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, DTDs and external entities named in the file are not fetched.
			doc.XmlResolver = null;
			doc.Load(f);
			// The lists are cleared only after Load has parsed the file, so an unreadable file
			// leaves the current map as it was.
			rooms.Clear();
			exits.Clear();
			Selected.Clear();
			foreach (XmlElement n in doc.GetElementsByTagName("room"))
			{
				Room r = new Room();
				// A missing attribute gives "", and Convert.ToInt32 then throws, which stops the
				// load with the lists only partly filled.
				r.id = Convert.ToInt32(n.GetAttribute("id"));
				r.x = Convert.ToInt32(n.GetAttribute("x"));
				r.y = Convert.ToInt32(n.GetAttribute("y"));
				// Reads descendant property elements. If two share a name, the last one's text is
				// kept.
				foreach (XmlElement p in n.GetElementsByTagName("property"))
					r.setProperty(p.GetAttribute("name"), p.InnerText);
				rooms.Add(r);
				// Called after Add because ValidateRoom finds the room through rooms by its id.
				ValidateRoom(r.id);
			}
			foreach (XmlElement n in doc.GetElementsByTagName("exit"))
			{
				Exit x = new Exit();
				x.idFrom = Convert.ToInt32(n.GetAttribute("from"));
				x.dirFrom = n.GetAttribute("dirfrom");
				x.idTo = Convert.ToInt32(n.GetAttribute("to"));
				x.dirTo = n.GetAttribute("dirto");
				// Any value other than exactly "true", including a missing attribute, reads as
				// false.
				x.invFrom = n.GetAttribute("invfrom") == "true";
				x.invTo = n.GetAttribute("invto") == "true";
				exits.Add(x);
			}
			// Set before Saved so the title shows the new file's name.
			fileName = f;
			Saved = true;
			Redraw(true);
		}

		private void SaveMap(string f)
		{
			// Overwrites the file. A Hashtable gives no fixed order, so the order of property
			// elements can differ between saves.
			XmlTextWriter x = new XmlTextWriter(f, System.Text.Encoding.UTF8);
			x.Formatting = Formatting.Indented;
			x.Indentation = 4;
			x.IndentChar = ' ';
			x.WriteStartDocument();
			x.WriteStartElement("map");
			foreach (Room r in rooms)
			{
				x.WriteStartElement("room");
				x.WriteAttributeString("id", r.id.ToString());
				x.WriteAttributeString("x", r.x.ToString());
				x.WriteAttributeString("y", r.y.ToString());
				foreach (DictionaryEntry p in r.properties)
				{
					x.WriteStartElement("property");
					x.WriteAttributeString("name", (string)p.Key);
					x.WriteString((string)p.Value);
					x.WriteEndElement();
				}
				x.WriteEndElement();
			}
			foreach (Exit e in exits)
			{
				x.WriteStartElement("exit");
				x.WriteAttributeString("from", e.idFrom.ToString());
				x.WriteAttributeString("dirfrom", e.dirFrom);
				x.WriteAttributeString("to", e.idTo.ToString());
				x.WriteAttributeString("dirto", e.dirTo);
				x.WriteAttributeString("invfrom", e.invFrom ? "true" : "false");
				x.WriteAttributeString("invto", e.invTo ? "true" : "false");
				x.WriteEndElement();
			}
			x.WriteEndElement();
			// Close writes out the buffered XML. fileName and Saved are updated only after the
			// write finishes.
			x.Close();
			fileName = f;
			Saved = true;
		}

		private void menuFileOpen_Click(object sender, System.EventArgs e)
		{
			if (fileOpen.ShowDialog() == DialogResult.OK)
				LoadMap(fileOpen.FileName);
		}

		private void menuFileSave_Click(object sender, System.EventArgs e)
		{
			// Only the first save asks for a name. If that dialog is cancelled, fileName stays ""
			// and nothing is written.
			if (fileName == "")
			{
				if (fileSave.ShowDialog() == DialogResult.Cancel)
					return;
				fileName = fileSave.FileName;
			}
			SaveMap(fileName);
		}

		private void menuEditSelectAll_Click(object sender, System.EventArgs e)
		{
			SelectAll();
		}

		private void menuEditClearSelection_Click(object sender, System.EventArgs e)
		{
			ClearSelected();
		}

		private void menuToolsSetter_Click(object sender, System.EventArgs e)
		{
			// Runs modally with this form as owner, and the setter is disposed when it closes.
			using (formSetter setter = new formSetter(this))
				setter.ShowDialog(this);
		}

		private void formMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The question is asked only when there are unsaved changes, and answering No keeps
			// the window open.
			if (!saved && MessageBox.Show("The map has unsaved changes. Close anyway?", "Genesis",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				e.Cancel = true;
		}
	}
}
