/*
 * Named integer indices 0 to 3 for tree images, starting with FolderClosed.
 */
namespace SCDialogs {
    public static class OVTreeImages {
        public const int FolderClosed = 0;

        public const int Area = 1;

        public const int Line = 2;

        public const int Point = 3;
    }
}
