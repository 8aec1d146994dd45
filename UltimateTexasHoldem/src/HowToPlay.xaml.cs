using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UltimateTexasHoldem
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class HowToPlay : ContentPage
	{
		MainPage mp;
		public HowToPlay(MainPage m)
		{
			mp = m;
			InitializeComponent();
			BindingContext = new BonusPageModel();
		}

		void Button_Clicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync();
		}
	}
}
