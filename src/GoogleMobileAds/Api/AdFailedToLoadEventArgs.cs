/*
 * Carries the failure message for an ad that did not load.
 */
using System;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message
		{
			get;set;
		}

	}
}
