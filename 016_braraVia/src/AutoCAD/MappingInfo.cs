/*
 * Holds a named image mapping (source file, optional material id, and paired lists of model and
 * mapping points) and builds it from explicit values, from a Material, from a material id or from
 * a Face. The ObjectId and Face paths read the drawing through a transaction or the Faces helper,
 * while GetImage turns SourceFile into a bitmap. The default value acts as the null instance:
 * IsEmpty and MappingInfo.Null both rest on default(MappingInfo), whose Name, SourceFile and both
 * point lists are null. Equality and ordering use Name and SourceFile, plus the point-list
 * references for equality.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace braraVia.AutoCAD
{
    public struct MappingInfo : IComparable<MappingInfo>
    {
        /// <summary>
        /// Model-space points that pair with mappingcoords; every constructor with a name creates
        /// both lists, so they are null only in the default value.
        /// </summary>
        private List<Point3d> coords;
        private List<Point3d> mappingcoords;

        public string Name { get; private set; }
        public string SourceFile { get; private set; }

        public ObjectId MaterialId { get; private set; }

        public IEnumerable<Point3d> Coordinates { get { return coords; } }
        public IEnumerable<Point3d> MappingCoordinates { get { return mappingcoords; } }

        /// <summary>
        /// True for default(MappingInfo), where Name, SourceFile and both lists are null. A value
        /// built by any constructor has non-null lists, so it is never empty, even with empty
        /// strings and no points.
        /// </summary>
        public bool IsEmpty { get { return Equals(default(MappingInfo)); } }

        /// <summary>
        /// Chaining to this() zeroes all fields first, which a struct constructor needs before it
        /// assigns auto-properties. The constructor then allocates the two point lists that the
        /// other overloads append to.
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
            // The points-only overload leaves the mapping without a material.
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
            // The name and id come from the Material itself; the source file is read from it by
            // the Materials helper.
            this.SourceFile = Materials.GetSourceFile(oMat);
        }

        /// <summary>
        /// Name stays empty; only the id and the source file are filled in. If the id is not in its
        /// database's material dictionary, or does not open as a Material, SourceFile ends as an
        /// empty string.
        /// </summary>
        public MappingInfo(ObjectId nMat)
            : this(string.Empty, string.Empty, nMat)
        {
            string strSource = string.Empty;

            TransactionHelper.Run(oTrans =>
            {
                // The dictionary is taken from the id's own database, not from the current
                // document, so ids from other databases resolve against their own materials.
                DBDictionary matDic = oTrans.GetObject(nMat.Database.MaterialDictionaryId, OpenMode.ForRead) as DBDictionary;

                if (matDic.Contains(nMat))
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

        public int CompareTo(MappingInfo other)
        {
            // Sorting orders values by Name alone, using the culture-sensitive string comparison.
            return this.Name.CompareTo(other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj is MappingInfo)
            {
                MappingInfo other = (MappingInfo)obj;
                if (ReferenceEquals(this, obj))
                    return true;
                else if (ReferenceEquals(this, null) || obj == null)
                    return false;

                // Beyond Name and SourceFile, the two coordinate sequences match only when both
                // are null or Equals holds on the exposed List instances.
                return this.Name == other.Name && this.SourceFile == other.SourceFile && ((
                    // both null
                    (this.Coordinates == null && other.Coordinates == null) ||
                    //both not null
                    (this.Coordinates != null && other.Coordinates != null &&
                        this.Coordinates.Equals(other.Coordinates))
                    ) && (
                    // both null
                    (this.MappingCoordinates == null && other.MappingCoordinates == null) ||
                    //both not null
                    (this.MappingCoordinates != null && other.MappingCoordinates != null &&
                        this.MappingCoordinates.Equals(other.MappingCoordinates))
                    ));
            }
            return false;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a blank 50×50 bitmap when SourceFile is empty or AcadApp.FindFile yields
        /// nothing. Otherwise it loads the bitmap from the resolved path, and the caller owns the
        /// returned Image.
        /// </summary>
        public Image GetImage()
        {
            string file = null;
            Bitmap img = null;

            if (!string.IsNullOrEmpty(SourceFile))
                file = AcadApp.FindFile(SourceFile);

            if (string.IsNullOrEmpty(file))
                img = new Bitmap(50, 50);
            else
                img = new Bitmap(file);

            return img;
        }

        public static bool operator ==(MappingInfo a, MappingInfo b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(MappingInfo a, MappingInfo b)
        {
            return !(a == b);
        }

        public static MappingInfo FromFace(Face oFace)
        {
            // A face with no material name yields the null (default) value, so IsEmpty is true for
            // it.
            MappingInfo ret = MappingInfo.Null;
            if (!string.IsNullOrEmpty(oFace.Material))
                ret = Faces.GetMappingInfo(oFace);
            return ret;
        }

        public static MappingInfo Null { get { return default(MappingInfo); } }
    }
}
