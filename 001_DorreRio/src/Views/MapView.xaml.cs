/*
 * Lets the view model recenter the map and add pins through MessagingCenter messages, without the
 * view model holding a reference to the map control.
 */
using DorreRio.Services;
using DorreRio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MapView : ContentPage
  {
    public MapView()
    {
      InitializeComponent();

      // Only messages named "SetMapCenter" that a MapViewViewModel sends with a MapSpan reach this
      // handler.
      MessagingCenter.Subscribe<MapViewViewModel, MapSpan>(this, "SetMapCenter", (sender, mapSpan) =>
      {
        MyMap.MoveToRegion(mapSpan);
      });

      MessagingCenter.Subscribe<MapViewViewModel, Pin>(this, "AddMapMarker", (sender, pin) =>
      {
        MyMap.Pins.Add(pin);
      });
    }


  }
}
