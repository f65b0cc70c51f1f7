/*
 * A combo box that paints its own entries. Each ImageComboBoxItem can carry an image from the
 * control's ImageList, an indent measured in image widths, and its own font and text color. The
 * constructor switches to fixed owner drawing, so every visible entry goes through OnDrawItem.
 * OnDrawItem fetches the entry from Items and chooses a layout depending on whether the entry is
 * an ImageComboBoxItem, whether the image list holds images, and whether the item's image index is
 * in range. The Add overloads build items that take the control's current Font and ForeColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace braraVia.Controls
{
	/// <summary>
	/// ImageComboBox
	/// </summary>
	public class ImageComboBox : ComboBox 
	{
		/// <summary>
		/// Shared by all instances and used for the text whenever the control is disabled.
		/// </summary>
		private static SolidBrush _GrayedText = new SolidBrush(Color.FromKnownColor(KnownColor.GrayText));
		private static Color _ControlColor = Color.FromKnownColor(KnownColor.ControlText);

		public class ImageComboBoxItem
		{
			/// <summary>
			/// Starts equal to Color.Empty, which OnDrawItem treats as a request to use the event's
			/// foreground color.
			/// </summary>
			private Color _ForeColor = new Color();
			/// <summary>
			/// Null makes OnDrawItem fall back to the combo box's own Font.
			/// </summary>
			private Font _Font = null;
			/// <summary>
			/// -1, or any index outside the image list, means no image is drawn, but the text is
			/// still shifted by one image width.
			/// </summary>
			private int _ImageIndex = -1;
			/// <summary>
			/// Counted in image widths, not pixels.
			/// </summary>
			private int _Indent = 0;
			private object _Tag = null;
			private string _Text = "";

			[Category("Darstellung")]
			[Description("Ruft die Vordergrundfarbe ab oder weist sie zu")]
			public Color ForeColor
			{
				get { return _ForeColor; }
				set { _ForeColor = value; }
			}

			[Category("Darstellung")]
			[Description("Ruft die Schriftart ab oder weist sie zu")]
			public Font Font
			{
				get { return _Font; }
				set { _Font = value; }
			}

			[Category("Darstellung")]
			[Description("Ruft den Bild-Index ab oder weist ihn zu")]
			public int ImageIndex
			{
				get { return _ImageIndex; }
				set { _ImageIndex = value; }
			}

			[Category("Darstellung")]
			[Description("Ruft den Einzug ab oder weist ihn zu")]
			public int Indent
			{
				get { return _Indent; }
				set { _Indent = value; }
			}

			[Category("Darstellung")]
			[Description("Ruft die zusätzlichen Daten ab oder weist sie zu")]
			public object Tag
			{
				get { return _Tag; }
				set { _Tag = value; }
			}

			[Category("Darstellung")]
			[Description("Ruft den Text ab oder weist ihn zu")]
			public string Text
			{
				get { return _Text; }
				set { _Text = value; }
			}

			public ImageComboBoxItem() {}

			public ImageComboBoxItem(string strText, object oTag, int nImageIndex, int nIndent, Font oFont, Color oForeColor)
			{
				_Text = strText;
				_ImageIndex = nImageIndex;
				_Indent = nIndent;
				_Tag = oTag;
				_Font = oFont;
				_ForeColor = oForeColor;
			}

			/// <summary>
			/// The base ComboBox shows entries by their string form, so the item appears as its
			/// Text.
			/// </summary>
			public override string ToString()
			{
				return _Text;
			}

		}

		private ImageList _ImageList;

		[Category("Darstellung")]
		[Description("Ruft die Bildliste dieses Steuerelements ab, der Bilder für die Einträge entnommen werden können, oder weist eine zu")]
		public ImageList ImageList
		{
			get { return _ImageList; }
			set { _ImageList = value; }
		}

		public ImageComboBox() 
		{
			_ImageList = new ImageList();

			// Set owner drawing mode by default.
			DrawMode = DrawMode.OwnerDrawFixed;
			// Entries can only be picked from the list, not typed.
			DropDownStyle = ComboBoxStyle.DropDownList;
		}


		/// <summary>
		/// drawing function
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e) 
		{
			// A disabled control paints no background and no focus rectangle, only the image and
			// text further down.
			if (Enabled)
			{
				// Draw the default background
				base.OnDrawItem(e);
				e.DrawBackground();

				// Draw the focus rectangle if the mouse hovers over an item.
				e.DrawFocusRectangle();
			}

			// Get the index to draw.
			int nIndex = e.Index;

			// If the index is valid, draw the item's bitmap and text.
			if(nIndex >= 0) 
			{
				object o = Items[nIndex];
				// Only ImageComboBoxItem entries get the indented layout, and only if the image
				// list holds at least one image. Anything else is drawn as its ToString at the
				// left edge, in the control's font.
				if (o is ImageComboBoxItem && _ImageList.Images.Count > 0)
				{
					ImageComboBoxItem Item = (ImageComboBoxItem)o;
					// Left edge of the image. With 16-pixel images, Indent 2 and Bounds.Left 0
					// this is 32, and the text then starts one image width later at 48.
					int nXLoc = _ImageList.ImageSize.Width * Item.Indent + e.Bounds.Left ;

					// An out-of-range index skips the image, but the text in the else branch keeps
					// the same offset, so texts at the same indent stay aligned.
					if (Item.ImageIndex >= 0 && Item.ImageIndex < _ImageList.Images.Count)
					{
						if (Enabled)
							e.Graphics.DrawImage(_ImageList.Images[Item.ImageIndex], nXLoc, e.Bounds.Top - 2) ;
						else
							ControlPaint.DrawImageDisabled(e.Graphics, _ImageList.Images[Item.ImageIndex], nXLoc, e.Bounds.Top - 2, _ControlColor);
						
						// A null item font falls back to the control's Font, and an empty item
						// color falls back to e.ForeColor. The grayed brush replaces both colors
						// when disabled.
						e.Graphics.DrawString(
							Item.Text, 
							(Item.Font == null? Font : Item.Font), 
							Enabled? new SolidBrush(Item.ForeColor == Color.Empty? e.ForeColor : Item.ForeColor) : _GrayedText, 
							(float)(nXLoc + _ImageList.ImageSize.Width), 
							(float)e.Bounds.Top);
					}
					else
						e.Graphics.DrawString(
							Item.Text, 
							(Item.Font == null? Font : Item.Font), 
							Enabled? new SolidBrush(Item.ForeColor == Color.Empty? e.ForeColor : Item.ForeColor) : _GrayedText, 
							(float)(nXLoc + _ImageList.ImageSize.Width), 
							(float)e.Bounds.Top);
				}
				else
					e.Graphics.DrawString(
						o.ToString(), 
						Font, 
						Enabled? new SolidBrush(e.ForeColor) : _GrayedText, 
						(float)e.Bounds.Left, 
						(float)e.Bounds.Top);

			}
		}

		public int Add(string strItemText)
		{
			// The text doubles as the tag, and ImageIndex -1 means no image. Every overload copies
			// the control's Font and ForeColor at the moment of adding, so later changes to the
			// control do not reach items already added.
			return Items.Add(new ImageComboBoxItem(strItemText, strItemText, -1, 0, this.Font, this.ForeColor));
		}

		public int Add(string strItemText, object oTag)
		{
			return Items.Add(new ImageComboBoxItem(strItemText, oTag, -1, 0, this.Font, this.ForeColor));
		}

		public int Add(string strItemText, object oTag, int nImageIndex)
		{
			return Items.Add(new ImageComboBoxItem(strItemText, oTag, nImageIndex, 0, this.Font, this.ForeColor));
		}

		public int Add(string strItemText, object oTag, int nImageIndex, int nIndent)
		{
			return Items.Add(new ImageComboBoxItem(strItemText, oTag, nImageIndex, nIndent, this.Font, this.ForeColor));
		}
	}
}
