// Stand-in for the Google Mobile Ads plug-in: no ad service here; a banner prints its load and removal.
using System;

namespace GoogleMobileAds.Api {

	public enum AdPosition { Bottom }

	public class AdSize {
		readonly string nombre;
		AdSize(string nombre) { this.nombre = nombre; }
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
		public override string ToString() { return nombre; }
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView {

		readonly string unidad;
		readonly AdSize tamano;
		readonly AdPosition posicion;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			unidad = adUnitId;
			tamano = adSize;
			posicion = position;
		}

		/// <summary>
		/// This only prints a line, whereas the plug-in's LoadAd requests an ad for the unit.
		/// </summary>
		public void LoadAd(AdRequest request) { Console.WriteLine("ad: banner " + tamano + " at " + posicion + " loaded (" + unidad + ")"); }

		public void Destroy() { Console.WriteLine("ad: banner removed"); }
	}
}
