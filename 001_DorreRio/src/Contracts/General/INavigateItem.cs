/*
 * Describes a navigable item: a title, a collection of target view model types and a click action.
 */
using System;

namespace DorreRio.Contracts.General
{
    public interface INavigateItem
    {
        string Title { get; set; }
        System.Collections.ObjectModel.Collection<Type> ViewModelNavigateTo { get; }
        Action OnClicked { get; set; }
    }
}
