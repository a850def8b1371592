#nullable disable
namespace QuadeRio
{
    /// <summary>
    /// Holds one PST folder's name and the full path of its parent.
    /// </summary>
    public class FolderInfoClass
    {
        private string folderName;
        private string parent;

        public FolderInfoClass()
        {
        }

        public string FolderName
        {
            get => this.folderName;
            set => this.folderName = value;
        }

        public string Parent
        {
            get => this.parent;
            set => this.parent = value;
        }
    }
}
