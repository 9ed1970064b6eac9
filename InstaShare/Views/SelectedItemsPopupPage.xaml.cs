/*
 * Shows the media held in the shared Global selection dictionary and lets the user remove entries
 * by tapping them. OnAppearing rebuilds the list from the dictionary each time the popup appears.
 * A tap drops the item from both the list and the dictionary, then raises the CLEAR event on the
 * page instance stored in Global.
 */
using System;
using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Collections.ObjectModel;

using Rg.Plugins.Popup.Services;
using InstaShare.Models;

namespace InstaShare.Views
{ 
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectedItemsPopupPage : Rg.Plugins.Popup.Pages.PopupPage
	{
		int _selectedItemIndex;
		ObservableCollection<MediaAsset> multiSelectListMedia;
		Global v_global;

		public event EventHandler<SelectedFilesPopupActionEventArgs> OnSelectedFilesPopupActionEvent;

		public SelectedItemsPopupPage ()
		{
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			multiSelectListMedia = new ObservableCollection<MediaAsset>();
			v_global = Global.getInstance();
			
			foreach(KeyValuePair<string, MediaAsset> item in v_global.SelectedMediaDict)
			{
				multiSelectListMedia.Add(item.Value);
			}
			MultiSelectedItemListView.ItemsSource = multiSelectListMedia;
		}

		private async void OnClose(object sender, EventArgs e)
		{
			await PopupNavigation.Instance.PopAsync();
		}

		private void MultiSelectListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			var selectedItem = e.SelectedItem as MediaAsset;
			// A null selection, such as a cleared selection after rebinding, is ignored.
			if (selectedItem == null)
				return;
			_selectedItemIndex = multiSelectListMedia.IndexOf(selectedItem);

			if (v_global.SelectedMediaDict.ContainsKey(multiSelectListMedia[_selectedItemIndex].Path))
			{
				SelectedFilesPopupActionEventArgs sfpevent = new SelectedFilesPopupActionEventArgs();
				sfpevent.action = "CLEAR";
				// This is the asset's own Index, not its position in this list.
				sfpevent.index = selectedItem.Index;
				if (selectedItem.Type == MediaAssetType.Video)
				{
					sfpevent.mediaType = "Video";
				}
				else if (selectedItem.Type == MediaAssetType.Image)
				{
					sfpevent.mediaType = "Image";
				}
				else if (selectedItem.Type == MediaAssetType.Audio)
				{
					sfpevent.mediaType = "Audio";
				}

				v_global.SelectedMediaDict.Remove(multiSelectListMedia[_selectedItemIndex].Path);
				v_global.selectedItemPopupPage.OnSelectedFilesPopupActionEvent?.Invoke(this, sfpevent); 
			}	

			// The row is removed even when its path was no longer in the dictionary.
			multiSelectListMedia.RemoveAt(_selectedItemIndex);
			// Clearing and reassigning ItemsSource rebinds the list view to the shortened
			// collection.
			MultiSelectedItemListView.ItemsSource = null;
			MultiSelectedItemListView.ItemsSource = multiSelectListMedia;
		}
	}
}
