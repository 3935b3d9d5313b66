/*
 * Builds an immutable item record for tracking calls. Code configures an Item.Builder through
 * chained setters, and then Build hands the builder to the private constructor. The constructor
 * copies each value into the JsonObject under a short key. Numeric fields start at their type's
 * MinValue as a "not set" marker and are written only when changed, while the twelve string fields
 * are always written.
 */
using Nex8Tracking.Internal.Serialize;

namespace Nex8Tracking
{
    /// <summary>
    /// Items can be created only through Builder.Build, because the constructor is private.
    /// </summary>
    public sealed class Item : JsonObject
    {
        /// <summary>
        /// String keys are written without checks. Example: a builder with only SetName("A") and
        /// SetQuantity(2) yields "en":"A", "eq":2, the other eleven string keys with their
        /// defaults, and no "est", "ecp", "eup" or "ea".
        /// </summary>
        private Item(Builder builder)
        {
            Put("ec1", builder.Category1);
            Put("ec2", builder.Category2);
            Put("ec3", builder.Category3);
            Put("en", builder.Name);
            Put("ew", builder.WebUrl);
            Put("eu", builder.UrlScheme);
            Put("ei", builder.Code);
            Put("es", builder.Sku);
            Put("ee", builder.Explanation);
            Put("ecy", builder.Currency);
            Put("ei1", builder.LargeImageUrl);
            Put("ei2", builder.SmallImageUrl);
            // int.MinValue marks a stock that was never set, so the key is omitted. Any other
            // value, including 0 or a negative number, is written.
            if (builder.Stock != int.MinValue)
            {
                Put("est", builder.Stock);
            }
            if (builder.Quantity != int.MinValue)
            {
                Put("eq", builder.Quantity);
            }
            // The three prices use double.MinValue as their unset marker. Passing exactly that
            // value to a setter also leaves the key out.
            if (builder.CostPrice != double.MinValue)
            {
                Put("ecp", builder.CostPrice);
            }
            if (builder.UnitPrice != double.MinValue)
            {
                Put("eup", builder.UnitPrice);
            }
            if (builder.AmountPrice != double.MinValue)
            {
                Put("ea", builder.AmountPrice);
            }
        }

        /// <summary>
        /// A mutable builder. Every setter stores its argument and returns the same builder, so
        /// calls chain. A builder can be built more than once, and later setter calls do not affect
        /// items already built.
        /// </summary>
        public class Builder
        {
            /// <summary>
            /// String fields start as string.Empty, so keys that are never set are still sent.
            /// </summary>
            private string category1 = string.Empty;
            private string category2 = string.Empty;
            private string category3 = string.Empty;
            private string name = string.Empty;
            private string webUrl = string.Empty;
            private string urlScheme = string.Empty;
            private string code = string.Empty;
            private string sku = string.Empty;
            private string explanation = string.Empty;
            private string currency = string.Empty;
            private string largeImageUrl = string.Empty;
            private string smallImageUrl = string.Empty;
            /// <summary>
            /// These MinValue defaults are the sentinels the constructor checks before writing
            /// numeric keys.
            /// </summary>
            private int stock = int.MinValue;
            private int quantity = int.MinValue;
            private double costPrice = double.MinValue;
            private double unitPrice = double.MinValue;
            private double amountPrice = double.MinValue;

            public Builder()
            {
            }

            public Builder SetCategory1(string category1)
            {
                this.category1 = category1;
                return this;
            }

            public Builder SetCategory2(string category2)
            {
                this.category2 = category2;
                return this;
            }

            public Builder SetCategory3(string category3)
            {
                this.category3 = category3;
                return this;
            }

            public Builder SetName(string name)
            {
                this.name = name;
                return this;
            }

            public Builder SetWebSiteUrl(string webUrl)
            {
                this.webUrl = webUrl;
                return this;
            }

            public Builder SetAppUrlScheme(string urlScheme)
            {
                this.urlScheme = urlScheme;
                return this;
            }

            public Builder SetCode(string code)
            {
                this.code = code;
                return this;
            }

            public Builder SetSku(string sku)
            {
                this.sku = sku;
                return this;
            }

            public Builder SetExplanation(string explanation)
            {
                this.explanation = explanation;
                return this;
            }

            public Builder SetCurrency(string currency)
            {
                this.currency = currency;
                return this;
            }

            public Builder SetLargeImageUrl(string largeImageUrl)
            {
                this.largeImageUrl = largeImageUrl;
                return this;
            }

            public Builder SetSmallImageUrl(string smallImageUrl)
            {
                this.smallImageUrl = smallImageUrl;
                return this;
            }

            public Builder SetStock(int stock)
            {
                this.stock = stock;
                return this;
            }

            public Builder SetQuantity(int quantity)
            {
                this.quantity = quantity;
                return this;
            }

            /// <summary>
            /// The setters for the amount, unit and cost prices each write only their own field.
            /// The constructor later writes them under "ea", "eup" and "ecp".
            /// </summary>
            public Builder SetAmountPrice(double amountPrice)
            {
                this.amountPrice = amountPrice;
                return this;
            }

            public Builder SetUnitPrice(double unitPrice)
            {
                this.unitPrice = unitPrice;
                return this;
            }

            public Builder SetCostPrice(double costPrice)
            {
                this.costPrice = costPrice;
                return this;
            }

            /// <summary>
            /// Builds a snapshot of the builder's current values.
            /// </summary>
            public Item Build()
            {
                return new Item(this);
            }

            /// <summary>
            /// These internal getters exist only so the Item constructor can read the builder's
            /// private state.
            /// </summary>
            internal string Category1
            {
                get { return category1; }
            }

            internal string Category2
            {
                get { return category2; }
            }

            internal string Category3
            {
                get { return category3; }
            }

            internal string Name
            {
                get { return name; }
            }

            internal string WebUrl
            {
                get { return webUrl; }
            }

            internal string UrlScheme
            {
                get { return urlScheme; }
            }

            internal string Code
            {
                get { return code; }
            }

            internal string Sku
            {
                get { return sku; }
            }

            internal string Explanation
            {
                get { return explanation; }
            }

            internal string Currency
            {
                get { return currency; }
            }

            internal string LargeImageUrl
            {
                get { return largeImageUrl; }
            }

            internal string SmallImageUrl
            {
                get { return smallImageUrl; }
            }

            internal int Stock
            {
                get { return stock; }
            }

            internal int Quantity
            {
                get { return quantity; }
            }

            internal double CostPrice
            {
                get { return costPrice; }
            }

            internal double UnitPrice
            {
                get { return unitPrice; }
            }

            internal double AmountPrice
            {
                get { return amountPrice; }
            }
        }
    }
}
