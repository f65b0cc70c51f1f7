/*
 * Loads a thumbnail image embedded in a binary file and shows it in a picture box that fills the
 * control. Setting FileName or dwgFileName, or calling ShowBitmap, stores the path; if the file
 * exists, RefreshPreview reads the thumbnail through GetPreviewBitmap, keeps the unscaled bitmap
 * in mPreview and shows a scaled copy. On resize, RefreshPreview(false) rescales that cached
 * bitmap without reading the file again. The stretch flag chooses between filling the box and
 * keeping the aspect ratio. Clicks and double-clicks on child controls are raised again as the
 * control's own events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace HPControls
{
    public partial class HPDWGPreview : UserControl
    {
        /// <summary>
        /// Groups the ShowBitmap overloads and InvertBitmap under one interface; the control
        /// declares public methods with these same signatures.
        /// </summary>
        public interface IComCallable
        {
            void ShowBitmap(string dwgName);
            void ShowBitmap(string dwgName, bool Stretch);
            void InvertBitmap();

        } 

        /// <summary>
        /// True scales the preview to the exact picture box size and may distort it; false fits it
        /// inside the box and keeps its aspect ratio.
        /// </summary>
        private bool mStretchBitmap;
        /// <summary>
        /// Path of the last file accepted by ShowBitmap, or "" after a clear; RefreshPreview reads
        /// it through the FileName property.
        /// </summary>
        private String mFileName;
        /// <summary>
        /// Unscaled bitmap last read from the file, reused when the control is resized; null when
        /// nothing was loaded or no thumbnail was found.
        /// </summary>
        private Bitmap mPreview;

        public HPDWGPreview()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it only wires controls that already
            // exist.
            WireAllControls(this);
            mStretchBitmap = false;
            mFileName = "";
            // Goes through the setter, so ShowBitmap("") clears the picture box and the cache.
            this.FileName = "";
        }

        private void SCDWGPreview_Load(object sender, EventArgs e)
        {
        }

    
        public bool StretchBitmap
        {
            get
            {
                return mStretchBitmap;
            }
            // Only stores the flag; the new mode shows on the next resize or load.
            set
            {
                    mStretchBitmap = value;
            }
        }

        public String FileName
        {
            get
            {
                return mFileName;
            }
            // Every assignment reloads the file, even when the path is unchanged.
            set
            {
                mFileName = value;

                ShowBitmap(mFileName);
            }
        }
        /// <summary>
        /// Write-only twin of the FileName setter for COM callers; it has the same effect.
        /// </summary>
        public String dwgFileName //für COM
        {
            set
            {  // overwritten the complet bitmap-string with a properent filename
                mFileName = value;
                ShowBitmap(mFileName);
            }
        }


        /// <summary>
        /// Reads and writes the picture box size, not the size of the control itself.
        /// </summary>
        public Size _Size //für COM
        {
            set
            {
                this.pictureBoxPreview.Size = value;
            }
            get
            {
                return this.pictureBoxPreview.Size;
            }
        }

        /// <summary>
        /// Inverts the image currently shown, not mPreview, so a resize or reload redraws from the
        /// cache and drops the inversion. Calling it twice restores the colours.
        /// </summary>
        public void InvertBitmap()
        {
            Bitmap invBitmap = (Bitmap) this.pictureBoxPreview.Image;
            

            if (invBitmap != null)
            {
                // Locking as 32bpp premultiplied ARGB gives 4 bytes per pixel in memory order B,
                // G, R, A, which the loop below relies on.
                BitmapData bitmapData = invBitmap.LockBits(new Rectangle(0, 0, invBitmap.Width, invBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);

                // Stride times height covers every row; with 4-byte pixels a 100x50 image gives a
                // stride of 400 and 20000 bytes, that is, 5000 pixels.
                int bytes = bitmapData.Stride * bitmapData.Height;
                byte[] pixelValues = new byte[bytes];

                Marshal.Copy(bitmapData.Scan0, pixelValues, 0, bytes);
                invBitmap.UnlockBits(bitmapData);

                // Byte i + 3, the alpha, is skipped, so transparency is kept; a blue value of 30
                // becomes 225.
                for (int i = 0; i < bytes; i += 4)
                {
                    pixelValues[i] = (byte)(255 - pixelValues[i]);                  // B
                    pixelValues[i + 1] = (byte)(255 - pixelValues[i + 1]);          // G
                    pixelValues[i + 2] = (byte)(255 - pixelValues[i + 2]);          // R
                }

                // A second lock writes the changed buffer back into the same bitmap.
                BitmapData bitmapData_inv = invBitmap.LockBits(new Rectangle(0, 0, invBitmap.Width, invBitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppPArgb);
                Marshal.Copy(pixelValues, 0, bitmapData_inv.Scan0, bytes);
                invBitmap.UnlockBits(bitmapData_inv);

                this.pictureBoxPreview.Image = (Image)invBitmap;
            }
        }

        public void ShowBitmap(String FileName, bool Stretch)
        {
            // The flag is stored before loading, so the new scaling mode applies to this file.
            mStretchBitmap = Stretch;
            ShowBitmap(FileName);
        }

        /// <summary>
        /// An empty string clears the path, the cache and the picture box. A path that does not
        /// exist, or null, leaves the current preview and path unchanged. An existing file becomes
        /// mFileName and is read again.
        /// </summary>
        public void ShowBitmap(String FileName)
        {
            if (FileName != null && FileName.Length == 0)
            {
                mFileName = "";
                mPreview = null;
                this.pictureBoxPreview.Image = null;
            }
                // File.Exists returns false for "" and null, so a clear stops here.
                if (File.Exists(FileName))
                {
                    mFileName = FileName;
                    RefreshPreview(true);
                }
        }



        /// <summary>
        /// FromFile true reads the thumbnail again and replaces the cache; false only rescales the
        /// cached bitmap.
        /// </summary>
        private void RefreshPreview(bool FromFile)
        {
            Bitmap Preview;
            if (FromFile)
            {
                Preview = GetPreviewBitmap(this.FileName);
                mPreview = Preview;
            }
            else
            {
                Preview = mPreview;
            }

            if (Preview != null)
            {
                Size newSize = new Size();

                // Stretch mode takes the box size as is, so a 180x90 preview in a 128x128 box
                // becomes 128x128.
                if (mStretchBitmap)
                {
                    newSize.Width = this.pictureBoxPreview.Width;
                    newSize.Height = this.pictureBoxPreview.Height;
                }
                else
                {
                    var WidthRatio = ((double) pictureBoxPreview.Width / (double) Preview.Width);
                    var HeightRatio = ((double) pictureBoxPreview.Height / (double) Preview.Height);
                    // The smaller ratio makes the whole image fit: a 180x90 preview in a 128x128
                    // box gives 0.711 and 1.422, so the factor 0.711 yields 128x64, truncated by
                    // the int casts.
                    var scaleFactor = Math.Min(WidthRatio, HeightRatio);

                    newSize.Width = (int) (Preview.Width*scaleFactor);
                    newSize.Height = (int) (Preview.Height*scaleFactor);
                }

                // Builds a resampled copy for display, so mPreview stays at full resolution for
                // later rescaling.
                Bitmap newImage = new Bitmap(Preview, newSize);
                this.pictureBoxPreview.Image = newImage;
            }   
            else
            {
                // With no thumbnail the box is emptied rather than keeping the previous image.
                this.pictureBoxPreview.Image = null;
            }
        }

        /// <summary>
        /// Reads a 4-byte position from a fixed header offset, seeks there and checks a 16-byte
        /// sentinel. It then reads a table of sections, each a type byte followed by an int32
        /// position and an int32 size, and decodes the type 2 section if present, else the type 6
        /// section. Any exception, or a file without either section, gives null.
        /// </summary>
        private Bitmap GetPreviewBitmap(string FileName)
        {
            try
            {
                
                FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BinaryReader br = new BinaryReader(fs);

                long thumbnailStart = byte.Parse("D", System.Globalization.NumberStyles.AllowHexSpecifier);
                br.BaseStream.Seek(thumbnailStart, SeekOrigin.Begin);

                // BinaryReader reads little-endian, so these four bytes are taken as an absolute
                // file offset.
                int thumbnailPos = br.ReadInt32();
                br.BaseStream.Seek(thumbnailPos, SeekOrigin.Begin);

                Encoding uniEncoding = Encoding.Unicode;

                byte[] cBM_SENTINEL = new byte[] {
                    byte.Parse("1F", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("25", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("6D", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("7", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("D4", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("36", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("28", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("28", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("9D", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("57", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("CA", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("3F", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("9D", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("44", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("10", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("2B", System.Globalization.NumberStyles.AllowHexSpecifier)
                };

                // ReadBytes returns fewer than 16 bytes at the end of the file, and the comparison
                // then fails, so the method returns null.
                byte[] bytesCheck = new byte[16];
                bytesCheck = br.ReadBytes(16);


                if (cBM_SENTINEL.SequenceEqual(bytesCheck))
                {
                    // The overall size and the section count come before the section entries and
                    // must be read in this order.
                    int overallSize = br.ReadInt32();
                    byte numberOfSections = br.ReadByte();

                    int DIBPos = 0;
                    int DIBSize = 0;

                    int BMPPos = 0;
                    int BMPSize = 0;
                    bool isBMP = false;

                    int WMFPos = 0;
                    int WMFSize = 0;
                    bool isWMF = false;

                    int PNGPos = 0;
                    int PNGSize = 0;
                    bool isPNG = false;

                    // When a type appears twice, the later entry overwrites the earlier position
                    // and size.
                    for (int i = 0; i < numberOfSections; i++)
                    {
                        switch (br.ReadByte())
                        {
                            case 1:
                                DIBPos = br.ReadInt32();
                                DIBSize = br.ReadInt32();
                                break;
                            case 2:
                                BMPPos = br.ReadInt32();
                                BMPSize = br.ReadInt32();
                                isBMP = true;
                                break;
                            case 3:
                                WMFPos = br.ReadInt32();
                                WMFSize = br.ReadInt32();
                                isWMF = true;
                                break;
                            case 6:
                                PNGPos = br.ReadInt32();
                                PNGSize = br.ReadInt32();
                                isPNG = true;
                                break;
                        }



                    }

                    // Checked before PNG, so a file with both sections shows the type 2 data.
                    if (isBMP)
                    {
                        Bitmap returnBitmap;
                        br.BaseStream.Seek(BMPPos, SeekOrigin.Begin);

                        // The section holds the bitmap data without a 14-byte file header, so one
                        // is written in front of it; bytes not set here stay zero.
                        byte[] bmpFile = new byte[BMPSize + 14];

                        //FileHeader
                        bmpFile[0] = byte.Parse("42", System.Globalization.NumberStyles.AllowHexSpecifier);
                        bmpFile[1] = byte.Parse("4D", System.Globalization.NumberStyles.AllowHexSpecifier);
                        bmpFile[10] = byte.Parse("36", System.Globalization.NumberStyles.AllowHexSpecifier);
                        bmpFile[11] = byte.Parse("4", System.Globalization.NumberStyles.AllowHexSpecifier);

                        byte[] bmpData = new byte[BMPSize];

                        bmpData = br.ReadBytes(BMPSize);
                        bmpData.CopyTo(bmpFile, 14);


                        MemoryStream ms = new MemoryStream(bmpFile);
                        // The memory stream is left open because a Bitmap built from a stream
                        // needs that stream for as long as the bitmap exists.
                        returnBitmap = new Bitmap(ms);

                        fs.Close();

                        return returnBitmap;
                    }

                    // WMF sections are found but give no image, so control goes on to the PNG
                    // check.
                    if (isWMF)
                    {
                        //WMF preview data found
                    }

                    if (isPNG)
                    {
                        Bitmap returnBitmap;
                        br.BaseStream.Seek(PNGPos, SeekOrigin.Begin);

                        var tmpStream = new MemoryStream();
                        {
                            // Copies from the section start to the end of the file; the decoder
                            // reads the image from the start of the copy.
                            br.BaseStream.CopyTo(tmpStream, PNGPos);
                            tmpStream.Position = 0;
                            returnBitmap = (Bitmap)Image.FromStream(tmpStream);
                            fs.Close();
                            return returnBitmap;
                        }
                    }

                    byte[] iCON_SENTINEL = new byte[] { 
                    byte.Parse("E0", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("DA", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("92", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("F8", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("2B", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("C9", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("D7", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("D7", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("62", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("A8", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("35", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("C0", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("62", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("BB", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("EF", System.Globalization.NumberStyles.AllowHexSpecifier),
                    byte.Parse("D4", System.Globalization.NumberStyles.AllowHexSpecifier),
                };

                    // Reached only when neither image section was taken; it reads the 16 bytes
                    // that follow the section table.
                    bytesCheck = br.ReadBytes(16);

                    if (iCON_SENTINEL.SequenceEqual(bytesCheck))
                    {
                        //ICON preview data found
                    }

                }
                    // Closes the file on every path that returns no image.
                    fs.Close();

                
            }
            catch
            {
            }

            // Also reached through the empty catch, so any read or decode error shows an empty
            // preview instead of throwing.
            return null;
        }




        private void SCDWGPreview_Resize(object sender, EventArgs e)
        {
            // Rescales the cached bitmap so resizing never touches the disk.
            RefreshPreview(false);
        }

        /// <summary>
        /// Walks the whole child tree recursively; controls added after construction are not wired.
        /// </summary>
        private void WireAllControls(Control cont)
        {
            foreach (Control ctl in cont.Controls)
            {
                ctl.Click += ctl_Click;
                ctl.DoubleClick += ctl_DoubleClick;
                if (ctl.HasChildren)
                {
                    // recursive call
                    WireAllControls(ctl);
                }
            }
        }

        private void ctl_Click(object sender, EventArgs e)
        {
            // trigger proxy-event
            this.InvokeOnClick(this, EventArgs.Empty);
        }

        private void ctl_DoubleClick(object sender, EventArgs e)
        {
            // Passes on the child's event arguments unchanged.
            this.OnDoubleClick(e);
        }
    }
}
