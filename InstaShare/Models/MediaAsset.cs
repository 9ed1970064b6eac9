/*
 * Media kinds, and the bindable item MediaService creates for each file it finds.
 */
using System.ComponentModel;

namespace InstaShare.Models
{
    public enum MediaAssetType
    {
        Video,
        Image,
        Audio
    }

    public class MediaAsset : INotifyPropertyChanged
    {
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string Path { get; set; }
        public string PreviewPath { get; set; }
        public string Size { get; set; }
        public MediaAssetType Type { get; set; }
        public int Index { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            // Raises PropertyChanged on every set, even when the value is unchanged; the other
            // properties raise nothing, so views do not see their later changes.
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}
