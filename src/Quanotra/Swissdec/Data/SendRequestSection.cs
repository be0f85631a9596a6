/*
 * Pairs a send request with a set of receiver ids and can cut the request down to those receivers.
 * The ids are deduplicated at construction with the strict comparer. Extract matches receivers
 * with the loose comparer unless another is passed, so storing and matching can follow different
 * equality rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alririo;

namespace Quanotra.Swissdec.Data
{
    public class SendRequestSection
    {
        public SendRequestSection
        (
            SendRequest request,
            IEnumerable<ReceiverId> section,
            string debugPrefix = null
        )
        {
            this.Request = request;
            // The ids are copied into a private set, so later changes to the passed sequence have
            // no effect here. A null sequence makes the HashSet constructor throw.
            this.section =
                new HashSet<ReceiverId>
                (
                    section,
                    ReceiverIdComparer.Strict
                );

            this.DebugPrefix = debugPrefix ?? string.Empty;
        }


        public SendRequest Request { get; private set; }


        public IEnumerable<ReceiverId> ReceiverIds => this.section.AsEnumerable ();


        public string DebugPrefix { get; private set; }


        /// <summary>
        /// A receiver r of the request is kept when any section id equals r.ReferenceId under the
        /// chosen comparer. The test is a linear scan of the set, and testCase is passed through
        /// unchanged.
        /// </summary>
        public SendRequest Extract(bool? testCase = default, IReceiverIdComparer comparer = default)
        {
            comparer = comparer ?? ReceiverIdComparer.Loose;
            return
                this.Request.Extract
                (
                    testCase: testCase,
                    extractReceiverPredicate: r => this.ReceiverIds.Where (srid => comparer.Equals (srid, r.ReferenceId)).Any ()
                );
        }


        /// <summary>
        /// With no prefix given, DebugPrefix is the empty string, so the output is just the id
        /// list.
        /// </summary>
        public override string ToString()
        {
            return $"{this.DebugPrefix}{this.ReceiverIds.ToStringEx ()}";
        }


        private readonly HashSet<ReceiverId> section;
    }
}
