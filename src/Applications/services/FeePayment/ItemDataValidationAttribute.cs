/*
 * Attribute that marks a property with a validation kind and an error message, and optionally with
 * the ItemDetailType it applies to. It may be repeated on one property and is inherited by
 * overriding properties.
 */
using System;

namespace garraRio.FeePayment
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class ItemDataValidationAttribute : Attribute
    {
        public ItemDataValidationAttribute(ItemDataValidationType type, ItemDetailType itemDetailType, string errorDescription)
        {
            mtype = type;
            msErrorDescription = errorDescription;
            idtItemDetailType = itemDetailType;
        }

        /// <summary>
        /// This overload leaves ItemDetailType at 0, which matches no named member because GetFee
        /// starts at 1.
        /// </summary>
        public ItemDataValidationAttribute(ItemDataValidationType type, string errorDescription)
        {
            mtype = type;
            msErrorDescription = errorDescription;
        }

        private ItemDataValidationType mtype;
        public ItemDataValidationType ValidationType
        {
            get
            {
                return mtype;
            }
            set
            {
                mtype = value;
            }
        }

        private string msErrorDescription;
        public string ErrorDescription
        {
            get
            {
                return msErrorDescription;
            }
            set
            {
                msErrorDescription = value;
            }
        }

        private ItemDetailType idtItemDetailType;
        public ItemDetailType ItemDetailType
        {
            get
            {
                return idtItemDetailType;
            }
            set
            {
                idtItemDetailType = value;
            }
        }
    }
}
