/*
 * Value type describing one material for texture mapping: its name, texture source file, material
 * ObjectId, and two lists of model points and mapping points. Instances are built from raw values
 * or by reading a Material, directly or by id, through Materials.GetSourceFile. FromFace hands the
 * work to Faces.GetMappingInfo. The default value serves as the "no material" marker, exposed as
 * Null and detected by IsEmpty. Equality looks at Name, SourceFile and the list references but
 * ignores MaterialId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace braraVia.AutoCAD
{
    public struct MappingInfo : IComparable<MappingInfo>
    {
        /// <summary>
        /// Every constructor chains to the (name, file) constructor, which creates both lists, so
        /// they are null only in a default value.
        /// </summary>
        private List<Point3d> coords;
        private List<Point3d> mappingcoords;

        public string Name { get; private set; }
        public string SourceFile { get; private set; }
        public ObjectId MaterialId { get; private set; }

        public IEnumerable<Point3d> Coordinates
        {
            get { return this.coords; }
        }

        public IEnumerable<Point3d> MappingCoordinates
        {
            get { return this.mappingcoords; }
        }

        /// <summary>
        /// True only for the default value. Any constructed instance has non-null lists, so it is
        /// never empty, even with empty strings and a null material id.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.Equals(default(MappingInfo)); }
        }

        /// <summary>
        /// The this() call zero-initialises every field first, which lets a struct constructor
        /// assign the auto-properties.
        /// </summary>
        public MappingInfo(string name, string file)
            : this()
        {
            this.coords = new List<Point3d>();
            this.mappingcoords = new List<Point3d>();

            this.Name = name;
            this.SourceFile = file;
        }

        public MappingInfo(string name, string file, ObjectId matid)
            : this(name, file)
        {
            this.MaterialId = matid;
        }

        public MappingInfo(string name, string file, IEnumerable<Point3d> pts, IEnumerable<Point3d> mpts)
            : this(name, file)
        {
            this.MaterialId = ObjectId.Null;
            this.coords.AddRange(pts);
            this.mappingcoords.AddRange(mpts);
        }

        public MappingInfo(string name, string file, ObjectId matid, IEnumerable<Point3d> pts, IEnumerable<Point3d> mpts)
            : this(name, file)
        {
            this.MaterialId = matid;
            this.coords.AddRange(pts);
            this.mappingcoords.AddRange(mpts);
        }

        public MappingInfo(Material oMat)
            : this(oMat.Name, string.Empty, oMat.ObjectId)
        {
            this.SourceFile = Materials.GetSourceFile(oMat);
        }

        /// <summary>
        /// Name is left empty here. SourceFile is filled only when the id is in its own database's
        /// material dictionary and opens as a Material; otherwise it stays empty.
        /// </summary>
        public MappingInfo(ObjectId nMat)
            : this(string.Empty, string.Empty, nMat)
        {
            string strSource = string.Empty;
            TransactionHelper.Run((oTrans) =>
            {
                DBDictionary oMatDict = oTrans.GetObject(nMat.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;
                if (oMatDict.Contains(nMat))
                {
                    Material oMat = oTrans.GetObject(nMat, OpenMode.ForRead) as Material;
                    if (oMat != null)
                    {
                        strSource = Materials.GetSourceFile(oMat);
                    }
                }

            });
            this.SourceFile = strSource;
        }

        /// <summary>
        /// Orders by Name using culture-sensitive string comparison. A default value has a null
        /// Name, so it cannot be the left operand.
        /// </summary>
        public int CompareTo(MappingInfo other)
        {
            return this.Name.CompareTo(other.Name);
        }

        public override bool Equals(object obj)
        {

            if (obj is MappingInfo)
            {
                MappingInfo nMat = (MappingInfo)obj;
                if ((object)this == obj)
                    return true;
                if (this == null || obj == null)
                    return false;

                // The lists are compared with List<T>.Equals, which is reference identity. Two
                // instances holding the same points in separate lists are therefore unequal.
                return this.Name == nMat.Name && this.SourceFile == nMat.SourceFile &&
                    (this.Coordinates == null && nMat.Coordinates == null || this.Coordinates != null && nMat.Coordinates != null && this.Coordinates.Equals(nMat.Coordinates)) &&
                    (this.MappingCoordinates == null && nMat.MappingCoordinates == null || this.MappingCoordinates != null && nMat.MappingCoordinates != null && this.MappingCoordinates.Equals(nMat.MappingCoordinates));
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Resolves SourceFile through AcadApp.FindFile. When there is no source or the lookup
        /// returns nothing, a blank 50 by 50 bitmap is returned; the caller owns the image and
        /// disposes it.
        /// </summary>
        public System.Drawing.Image GetImage()
        {
            string strFile = null;
            System.Drawing.Bitmap oBitmap = null;
            if (!string.IsNullOrEmpty(this.SourceFile))
                strFile = AcadApp.FindFile(this.SourceFile);

            if (string.IsNullOrEmpty(strFile))
                oBitmap = new System.Drawing.Bitmap(50, 50);
            else
                oBitmap = new System.Drawing.Bitmap(strFile);

            return oBitmap;
        }

        public static bool operator ==(MappingInfo a, MappingInfo b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(MappingInfo a, MappingInfo b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Faces with no material name give Null, so IsEmpty is true for them; all other faces are
        /// resolved by Faces.GetMappingInfo.
        /// </summary>
        public static MappingInfo FromFace(Face oFace)
        {
            MappingInfo oMat = Null;
            if (!string.IsNullOrEmpty(oFace.Material))
                oMat = Faces.GetMappingInfo(oFace);

            return oMat;
        }

        public static MappingInfo Null { get { return default(MappingInfo); } }
    }
}
