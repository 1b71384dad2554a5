/*
 * Pairs a display name with a view model type.
 */
using System;

namespace DorreRio.Models
{
    public class ViewModelStack
    {
        public string Name { get; set; }
        public Type ViewModelType { get; set; }
    }
}
