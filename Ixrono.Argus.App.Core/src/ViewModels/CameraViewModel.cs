/*
 * Holds the photo bytes from the camera view until the user confirms, then closes and returns
 * them. PhotoTaken stores the bytes and Reset clears them, and each raises HasPhoto so bound
 * controls update. Complete returns whatever is held, which is null if no photo was taken or after
 * Reset.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class CameraViewModel : ViewModelBase<object, byte[]>
	{
		private byte[] _photo;

		public bool HasPhoto => _photo != null;

		public IMvxCommand<byte[]> PhotoTakenCommand { get; set; }

		public IMvxCommand CompleteCommand { get; set; }

		public IMvxCommand ResetCommand { get; set; }

		public override void Prepare(object parameter)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			CompleteCommand = new MvxAsyncCommand(Complete);
			PhotoTakenCommand = new MvxCommand<byte[]>(PhotoTaken);
			ResetCommand = new MvxCommand(Reset);
		}

		private async System.Threading.Tasks.Task Complete()
		{
			await NavigationService.Close(this, _photo);
		}

		private void PhotoTaken(byte[] photo)
		{
			_photo = photo;
			RaisePropertyChanged(() => HasPhoto);
		}

		private void Reset()
		{
			_photo = null;
			RaisePropertyChanged(() => HasPhoto);
		}
	}
}
