/*
 * Reads and changes a case manifest through its Data object. Getters forward to Data; each change
 * builds new data with a Data method and returns what SetData returns. Changes that touch receiver
 * manifests end with UpdateCaseStateKind, so the case state is recomputed from the receivers.
 * SetCaseStateKind, CleanUninitializedLinks and a case-level fault skip that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quanotra.Swissdec;
using Quanotra.Swissdec.Storage;
using System.Diagnostics.Contracts;

namespace Quanotra;

public static class ICaseManifestExtensions
{
    public static int Revision(this ICaseManifest self)
    {
        return self.Data.Revision;
    }

    public static Guid CaseGuid(this ICaseManifest self)
    {
        return self.Data.CaseGuid;
    }

    public static DateTimeOffset CreationDate(this ICaseManifest self)
    {
        return self.Data.CreationDate;
    }

    public static Configuration Configuration(this ICaseManifest self)
    {
        return self.Data.Configuration;
    }

    public static CaseStateKind CaseStateKind(this ICaseManifest self)
    {
        return self.Data.CaseState;
    }

    public static bool IsCanceled(this ICaseManifest self)
    {
        return self.Data.AnyReceiverIsCanceled();
    }


    public static bool IsFaulted(this ICaseManifest self)
    {
        // A missing manifest is reported as faulted instead of throwing.
        if (self == null)
        {
            return true;
        }

        return self.Data.IsFaulted();
    }


    public static bool AreLinksInitialized(this ICaseManifest self)
    {
        return self.Data.AreLinksInitialized();
    }

    public static bool InEarlierStepThan(this ICaseManifest self, ICaseManifest other)
    {
        // The result is exactly Data.AnyReceiverInEarlierStepThan(other.Data), so other must not
        // be null.
        if (self.Data.AnyReceiverInEarlierStepThan(other.Data))
        {
            return true;
        }

        return false;
    }

    public static IEnumerable<IReceiverManifestData> ReceiverManifests(this ICaseManifest self)
    {
        return self.Data.ReceiverManifests;
    }

    public static IReceiverManifestData GetReceiverManifest(this ICaseManifest self, ReceiverId referenceId)
    {
        return self.Data.GetReceiverManifest(referenceId);
    }

    public static IEnumerable<IReceiverManifestData> GetReceiverManifests(this ICaseManifest self, IEnumerable<ReceiverId> referenceIds)
    {
        // Lazy: one lookup per id, in the given order, each time the sequence is enumerated. A
        // repeated id yields the same receiver twice.
        return referenceIds.Select(receiverId => self.GetReceiverManifest(receiverId));
    }

    public static ICaseManifest SetCaseStateKind(this ICaseManifest self, CaseStateKind caseStateKind)
    {
        // No UpdateCaseStateKind here, so the given state is kept as set.
        return self.SetData(self.Data.SetCaseStateKind(caseStateKind));
    }

    public static ICaseManifest SetReceiverManifest(this ICaseManifest self, IReceiverManifestData receiverManifest)
    {
        return self.SetData(self.Data.SetReceiverManifest(receiverManifest).UpdateCaseStateKind());
    }

    public static ICaseManifest SetReceiverManifests(this ICaseManifest self, IEnumerable<IReceiverManifestData> receiverManifests)
    {
        // The whole collection goes to Data.SetReceiverManifests in one call, then the case state
        // is recomputed once.
        return self.SetData(self.Data.SetReceiverManifests(receiverManifests).UpdateCaseStateKind());
    }

    public static ICaseManifest UpdateReceiverManifests(this ICaseManifest self, IEnumerable<IReceiverManifestData> receiverManifests)
    {
        var manifestData = self.Data;
        // Applies receivers one at a time onto the running data. The state is recomputed once
        // after all of them, even for an empty collection.
        receiverManifests.ForEach(receiverManifest => { manifestData = manifestData.SetReceiverManifest(receiverManifest); });
        return self.SetData(manifestData.UpdateCaseStateKind());
    }

    public static ICaseManifest CleanUninitializedLinks(this ICaseManifest manifest)
    {
        var manifestData = manifest.Data.SetReceiverManifests(manifest.Data.ReceiverManifests.Select(receiverManifest =>
        {
            // Each of the four links is checked on its own. A link equal to NotInitialized becomes
            // Null; absent links and other guids stay unchanged.
            if (receiverManifest.PreviousCaseGuid.HasValue)
            {
                if (receiverManifest.PreviousCaseGuid.Value == Swissdec.Storage.CaseGuid.NotInitialized)
                {
                    receiverManifest = receiverManifest.SetPreviousCaseGuid(Swissdec.Storage.CaseGuid.Null);
                }
            }

            if (receiverManifest.NextCaseGuid.HasValue)
            {
                if (receiverManifest.NextCaseGuid.Value == Swissdec.Storage.CaseGuid.NotInitialized)
                {
                    receiverManifest = receiverManifest.SetNextCaseGuid(Swissdec.Storage.CaseGuid.Null);
                }
            }

            if (receiverManifest.PredecessorCaseGuid.HasValue)
            {
                if (receiverManifest.PredecessorCaseGuid.Value == Swissdec.Storage.CaseGuid.NotInitialized)
                {
                    receiverManifest = receiverManifest.SetPredecessorCaseGuid(Swissdec.Storage.CaseGuid.Null);
                }
            }

            if (receiverManifest.SuccessorCaseGuid.HasValue)
            {
                if (receiverManifest.SuccessorCaseGuid.Value == Swissdec.Storage.CaseGuid.NotInitialized)
                {
                    receiverManifest = receiverManifest.SetSuccessorCaseGuid(Swissdec.Storage.CaseGuid.Null);
                }
            }

            return receiverManifest;
        }));

        return manifest.SetData(manifestData);
    }

    public static ICaseManifest PersistException(this ICaseManifest manifest, Exception e, ReceiverId specificReferenceId)
    {
        // With no receiver id, the fault goes on the case data and the state is not recomputed.
        // Otherwise it goes on that receiver, and SetReceiverManifest recomputes the state.
        if (specificReferenceId == null)
        {
            return manifest.SetData(manifest.Data.SetFault(e));
        }

        return manifest.SetReceiverManifest(manifest.GetReceiverManifest(specificReferenceId)
            .SetFault(e));
    }

    public static ICaseManifest PersistError(this ICaseManifest manifest, Exception e, IEnumerable<ReceiverId> referenceIds, Func<IReceiverManifestData, IReceiverManifestData> additionalChanges = null)
    {
        // Defaults to identity, so only the error is recorded.
        additionalChanges ??= a => a;

        // Each receiver is read from the original manifest, marked with the error and passed
        // through additionalChanges, then folded in. For ids [A, B] this sets A', then B',
        // recomputing the state each step. Empty ids return the manifest unchanged.
        var manifestX = referenceIds
                .Select(id => additionalChanges(manifest.GetReceiverManifest(id).SetError(e)))
                .Aggregate(manifest, (m, rm) => m.SetReceiverManifest(rm));
        return manifestX;
    }

    public static void Save(this ICaseManifest self, IStoreLeafLocation manifestLocation)
    {
        self.Data.Save(manifestLocation);
    }
}
