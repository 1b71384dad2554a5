/*
 * Holds one item-type row whose getters swap missing values for defaults. Readers never get a null
 * or blank string, a null active flag or a null date.
 */
using System;
using DorreRio.Constants;
using SQLite;

namespace DorreRio.Entities
{
    public class TPOSMPPOSMTypeEntity
    {
        private string _itemType;
        private string _itemDescription;
        private bool? _isActive;
        private DateTime? _createdAt;
        private DateTime? _modifiedAt;

        /// <summary>
        /// Computed on every read from ItemTypeIdHex through ConvertUtils.FromHexToGuid; it has no
        /// setter and no backing field.
        /// </summary>
        public Guid Guid => ConvertUtils.FromHexToGuid(ItemTypeIdHex);
        public string ItemTypeIdHex { get; set; }
        public string ItemType
        {
            // Null, empty or whitespace-only text reads back as Constant.EmptyString; the raw
            // value is kept as set.
            get => ConvertUtils.IsNullEmptyOrWhiteSpace(_itemType) ? Constant.EmptyString : _itemType;
            set => _itemType = value;
        }
        public string ItemDescription
        {
            get => ConvertUtils.IsNullEmptyOrWhiteSpace(_itemDescription) ? Constant.EmptyString : _itemDescription;
            set => _itemDescription = value;
        }
        public bool? IsActive
        {
            // A null stored flag reads as false, so the getter never returns null despite the
            // nullable type.
            get => (_isActive.HasValue) && _isActive.Value;
            set => _isActive = value;
        }
        public DateTime? CreatedAt
        {
            // An unset date reads as DateTime.MinValue rather than null; ModifiedAt below follows
            // the same rule.
            get => _createdAt == null ? DateTime.MinValue : _createdAt.Value;
            set => _createdAt = value;
        }
        public DateTime? ModifiedAt
        {
            get => _modifiedAt == null ? DateTime.MinValue : _modifiedAt.Value;
            set => _modifiedAt = value;
        }
    }
}
