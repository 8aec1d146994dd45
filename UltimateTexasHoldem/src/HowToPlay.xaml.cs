/*
 * Modal instructions page bound to a new BonusPageModel; its button closes it by popping the modal
 * stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UltimateTexasHoldem
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class HowToPlay : ContentPage
	{
		MainPage mainPage;
		public HowToPlay(MainPage m)
		{
			mainPage = m;
			InitializeComponent();
			BindingContext = new BonusPageModel();
		}

		void Button_Clicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync();
		}
	}
}
