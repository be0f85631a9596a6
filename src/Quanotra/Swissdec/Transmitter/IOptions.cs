namespace Quanotra.Swissdec.Transmitter
{
    using System;
    using System.Reactive.Concurrency;




    /// <summary/>
    public interface ICabinetCommandOptions : ICommandOptions
    {
        /// <summary/>
        string CabinetReferenceId { get; }
    }




    /// <summary/>
    public interface IElmCabinetCommandOptions : IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
        /// <summary/>
        bool Run { get; }

        /// <summary/>
        bool Wait { get; }
    }




    /// <summary/>
    public interface IElmCabinetDeleteCaseOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
    }
    /// <summary/>
    public interface IElmCabinetGetStatusOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
    }
    /// <summary/>
    public interface IElmCabinetLogOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
    }
    /// <summary/>
    public interface IElmCabinetRunOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
    }
    /// <summary/>
    public interface IElmCabinetStowOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
    }
    /// <summary/>
    public interface IEngineCloseCabinetOptions : ICabinetCommandOptions, ICommandOptions
    {
    }
    /// <summary/>
    public interface IApplicationExitOptions : ICommandOptions
    {
    }
    /// <summary/>
    public interface IApplicationKillOptions : ICommandOptions
    {
    }
    /// <summary/>
    public interface IElmCabinetCreateCaseOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
        /// <summary/>
        CaseSettings CaseSettings { get; }

        /// <summary/>
        System.Collections.Generic.IEnumerable<string> ReceiverSpecs { get; }

        /// <summary/>
        string CaseToSubstituteSpec { get; }

        /// <summary/>
        bool? TestCase { get; }
    }




    /// <summary/>
    public interface IElmCabinetMergeOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
        /// <summary/>
        bool DeleteSource { get; }
    }




    /// <summary/>
    public interface IElmCabinetNotifyOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
        /// <summary/>
        System.Collections.Generic.IEnumerable<string> ResultIntegratedSpecs { get; }

        /// <summary/>
        System.Collections.Generic.IEnumerable<string> CompletionStartedSpecs { get; }

        /// <summary/>
        System.Collections.Generic.IEnumerable<string> CompletionCompletedSpecs { get; }

        /// <summary/>
        System.Collections.Generic.IEnumerable<string> ResumePollingSpecs { get; }
    }




    /// <summary/>
    public interface IElmCabinetReleaseCompletionOptions : IElmCabinetCommandOptions, IStatusCommandOptions, ICommandOptions, ICabinetCommandOptions
    {
        /// <summary/>
        System.Collections.Generic.IEnumerable<string> CaseReceiverSpecs { get; }
    }




    /// <summary/>
    public interface IEngineCheckInteropOptions : IStatusCommandOptions, ICommandOptions
    {
        /// <summary/>
        Configuration Configuration { get; }

        /// <summary/>
        decimal Version { get; }

        /// <summary/>
        string DecimalSeparator { get; }

        /// <summary/>
        decimal? Operand2 { get; }

        /// <summary/>
        TimeSpan Delay { get; }
    }




    /// <summary/>
    public interface IEngineConnectConsumerOptions : ICommandOptions
    {
        /// <summary/>
        ConsumerInfo ConsumerInfo { get; }

        /// <summary/>
        Uri ConsumerUri { get; }
    }




    /// <summary/>
    public interface IEngineOpenCabinetOptions : ICabinetCommandOptions, ICommandOptions
    {
        /// <summary/>
        CaseSettings DefaultCaseSettings { get; }

        /// <summary/>
        ConsumerKind ConsumerKind { get; }

        /// <summary/>
        Uri ConsumerUri { get; }

        /// <summary/>
        IScheduler Scheduler { get; }
    }




    /// <summary/>
    public interface IEngineOpenElmCabinetOptions : IEngineOpenCabinetOptions, ICabinetCommandOptions, ICommandOptions, IElmCabinetCommandOptions, IStatusCommandOptions
    {
        /// <summary/>
        bool InstantiateCantonsOfTaxation { get; }

        /// <summary/>
        Quanotra.Swissdec.Services.CompletionKind CompletionKind { get; }

        /// <summary/>
        Quanotra.Swissdec.Services.ResultIntegrationServiceKind ResultIntegrationServiceKind { get; }
    }




    /// <summary/>
    public interface IEnginePingOptions : IStatusCommandOptions, ICommandOptions
    {
        /// <summary/>
        Configuration Configuration { get; }

        /// <summary/>
        decimal Version { get; }

        /// <summary/>
        int Count { get; }

        /// <summary/>
        TimeSpan Period { get; }

        /// <summary/>
        TimeSpan Delay { get; }
    }




    /// <summary/>
    public interface IEngineSettingsOptions : ICommandOptions
    {
        /// <summary/>
        bool SslValidation { get; }
    }




    /// <summary/>
    public interface IKleCabinetUiOptions : ICabinetCommandOptions, ICommandOptions
    {
        /// <summary/>
        Uri TransmitterUri { get; }
    }




    /// <summary/>
    public interface IKleOptions : ICabinetCommandOptions, ICommandOptions
    {
        /// <summary/>
        bool? Json { get; }
    }




    /// <summary/>
    public interface IStatusCommandOptions : ICommandOptions
    {
        /// <summary/>
        string StatusPath { get; }

        /// <summary/>
        int StatusCount { get; }

        /// <summary/>
        bool FullStatus { get; }
    }
}
