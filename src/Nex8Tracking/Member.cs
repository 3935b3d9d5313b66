/*
 * Builds an immutable member record for the registration and login tracking calls. Member.Builder
 * gathers sex, generation, birth time, occupation, residence and account id through chained
 * setters. Build passes the builder to the private constructor, which writes the values into the
 * JsonObject. Generation and birth time are written only when set, and the other fields are always
 * written.
 */
using Nex8Tracking.Internal.Serialize;

namespace Nex8Tracking
{
    public sealed class Member : JsonObject
    {
        private Member(Builder builder)
        {
            // Sex is always written as its integer value. If SetSex is never called, the default 0
            // is sent.
            Put("sx", (int)builder.Sex);
            // A generation of 0 means not set, so the key is omitted. All declared values are
            // multiples of ten from 10 to 70.
            if ((int)builder.Generation != 0) 
            {
                Put("gn", (int)builder.Generation);
            }
            // int.MinValue means no birth time was given, so "bt" is omitted.
            if (builder.BirthTime != int.MinValue) 
            {
                Put("bt", builder.BirthTime);
            }
            Put("oc", builder.Occupation);
            Put("pf", builder.Residence);
            Put("ac", builder.AccountId);
        }

        /// <summary>
        /// The explicit values 1 and 2 are the integers sent under "sx".
        /// </summary>
        public enum Sex : int
        {
            Male = 0x1,
            Female = 0x2
        };

        public enum Generation : int
        {
            Tenth = 0xa,
            Twenties = 0x14,
            Thirties = 0x1e,
            Forties = 0x28,
            Fifties = 0x32,
            Sixties = 0x3c,
            SeventiesOver = 0x46
        };

        /// <summary>
        /// A chained builder. Each setter returns this, and Build can be called repeatedly to take
        /// independent snapshots.
        /// </summary>
        public class Builder
        {
            private Member.Sex sex;
            private Member.Generation generation;
            /// <summary>
            /// This sentinel matches the check in the Member constructor.
            /// </summary>
            private int birthTime = int.MinValue;
            private string occupation = string.Empty;
            private string residence = string.Empty;
            private string accountId = string.Empty;

            public Builder()
            {
            }

            public Member.Builder SetSex(Member.Sex sex)
            {
                this.sex = sex;
                return this;
            }

            public Member.Builder SetGeneration(Member.Generation generation)
            {
                this.generation = generation;
                return this;
            }

            public Member.Builder SetBirthTime(int birthTime)
            {
                this.birthTime = birthTime;
                return this;
            }

            public Member.Builder SetOccupation(string occupation)
            {
                this.occupation = occupation;
                return this;
            }

            public Member.Builder SetResidence(string residence)
            {
                this.residence = residence;
                return this;
            }

            public Member.Builder SetAccountId(string accountId)
            {
                this.accountId = accountId;
                return this;
            }

            public Member Build()
            {
                return new Member(this);
            }

            /// <summary>
            /// These internal getters let the private constructor read the builder's private state.
            /// </summary>
            internal Member.Sex Sex
            {
                get { return sex; }
            }

            internal Member.Generation Generation
            {
                get { return generation; }
            }

            internal int BirthTime
            {
                get { return birthTime; }
            }

            internal string Occupation
            {
                get { return occupation; }
            }

            internal string Residence
            {
                get { return residence; }
            }

            internal string AccountId
            {
                get { return accountId; }
            }
        }
    }
}
