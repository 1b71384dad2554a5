/*
 * Holds an old and a new value of the same type T. The parameterless constructor leaves both at
 * default(T).
 */
namespace DorreRio.Models.Dtos
{
    public class ValueChangeDto<T>
    {
        public ValueChangeDto()
        {

        }

        public ValueChangeDto(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; set; }

        public T NewValue { get; set; }
    }
}
