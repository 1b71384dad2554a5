/*
 * Synchronous contract that returns NavigationItem sequences, either the active menu items or all
 * of them. Unlike its neighbours, it does not extend the generic repository.
 */
using DorreRio.Models;
using System.Collections.Generic;

namespace DorreRio.Contracts.Repositories
{
    public interface INavigationRepository
    {
        IEnumerable<NavigationItem> GetActiveMenuItems();

        IEnumerable<NavigationItem> GetAllMenuItems();
    }
}
