/*
 * Singleton front end for tracking calls. Instance lazily creates one Tracker, which obtains its
 * platform implementation from TrackingInterfaceFactory. Each public method forwards to that
 * implementation. Item, Member and CustomParameter data are serialized to JSON strings first, with
 * lists turned into JSON arrays.
 */
using System;
using System.Collections.Generic;
using Nex8Tracking.Internal.Native;
using Nex8Tracking.Internal.Serialize;

namespace Nex8Tracking
{
    public sealed class Tracker
    {
        public enum Mode : int
        {
            Release = 0,
            Debug = 1
        }

        /// <summary>
        /// Created once in the constructor and used by every call.
        /// </summary>
        private ITracking IMPL;

        private Tracker()
        {
            IMPL = TrackingInterfaceFactory.CreateTrackingInterface();
        }

        private static Tracker instance = null;

        /// <summary>
        /// The first access creates the Tracker and its implementation, and later accesses return
        /// the same object.
        /// </summary>
        public static Tracker Instance 
        {
            get
            {
                if(instance == null)
                    {
                    instance = new Tracker ();
                }
                return instance;
            }
        }

        public void Initialize(string sdkKey)
        {
            IMPL.InitializeTracker(sdkKey);
        }

        public void SetTrackingMode(Mode mode)
        {
            // The enum is passed as its integer value: 0 for Release and 1 for Debug.
            IMPL.SetTrackingMode((Int32)mode);
        }

        public void OpenedApp()
        {
            IMPL.OpenedApp();
        }

        public void OptOutTracking()
        {
            IMPL.OptOutTracking();
        }

        /// <summary>
        /// The callback is handed to the implementation unchanged, and the result arrives through
        /// it.
        /// </summary>
        public void GetOptOutUrl(Action<String> callback)
        {
            IMPL.GetOptOutUrl(callback);
        }

        public void StartSession()
        {
            IMPL.StartSession();
        }

        public void EndSession()
        {
            IMPL.EndSession();
        }

        /// <summary>
        /// The list must not be null, because ConvertAll on a null list throws
        /// NullReferenceException.
        /// </summary>
        public void DisplayedItems(List<Item> items)
        {
            IMPL.DisplayedItems(ToJsonObjectArray<Item>(items).ToJsonString());
        }

        public void AddedToShippingCart(List<Item> items)
        {
            IMPL.AddedToShippingCart(ToJsonObjectArray<Item>(items).ToJsonString());
        }

        public void BoughtItems(string order, double amountPrice, double discountPrice, double shippingPrice, double taxPrice, List<Item> items)
        {
            // Order totals sit at the top level under short keys, and the items sit beside them.
            JsonObject cart = new JsonObject();
            cart.Put("eo", order);
            cart.Put("ez", amountPrice);
            cart.Put("ed", discountPrice);
            cart.Put("ef", shippingPrice);
            cart.Put("et", taxPrice);
            // Items are nested as a JSON array object here, not as a separate string, so the cart
            // is serialized in one pass.
            cart.Put("items", ToJsonObjectArray(items));
            IMPL.BoughtItems(cart.ToJsonString());
        }

        public void RegisteredMember(Member member)
        {
            IMPL.RegisteredMember(member.ToJsonString());
        }

        public void LoggedIn(Member member)
        {
            IMPL.LoggedIn(member.ToJsonString());
        }

        public void PageView(string urlScheme)
        {
            IMPL.PageView(urlScheme);
        }

        public void SearchedItems(string keyWord)
        {
            IMPL.SearchedItems(keyWord);
        }

        public void CustomEvent(string eventKey, List<CustomParameter> items)
        {
            // A null list sends an empty string in place of a JSON array.
            if (items == null)
            {
                IMPL.CustomEvent(eventKey, String.Empty);
            } 
            else 
            {
                IMPL.CustomEvent(eventKey, ToJsonObjectArray(items).ToJsonString());
            }
        }

        /// <summary>
        /// Upcasts each element to JsonObject so any JsonObject subtype can share one array type.
        /// </summary>
        private static JsonObjectArray ToJsonObjectArray<T>(List<T> list) where T : JsonObject
        {
            return new JsonObjectArray(list.ConvertAll<JsonObject>((c) => c));
        }

        /// <summary>
        /// Returns its argument typed as JsonObject.
        /// </summary>
        private static JsonObject AsJsonObject<T>(T c) where T : JsonObject
        {
            return c;
        }
    }
}
