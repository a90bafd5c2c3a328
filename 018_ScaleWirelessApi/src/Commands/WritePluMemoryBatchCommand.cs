/*
 * Writes many PLU records to one scale within a single computer-mode session. It guards the
 * connection lock once, sends EnterComputerModeCommand, sends one WritePluMemoryCommand per record
 * with bypassComputerMode set, and sends ExitComputerModeCommand in finally. The constructor
 * copies both sequences into lists, checks them with Validate and sizes the timeout from the
 * record count. The two lists are paired by position, so memoryIndices[i] is written with
 * memories[i]. The result holds one reply list per record, in input order.
 */
using Serilog;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using ScaleWirelessApi.Commands.Core;
using ScaleWirelessApi.Validator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleWirelessApi.Commands
{
    public class WritePluMemoryBatchCommand
    {
        private readonly int scaleNumber;

        private readonly IScalePacketParser parser;

        private readonly SemaphoreSlim connectionLock;

        private readonly ILogger logger;

        private readonly int timeoutDuration;

        private readonly List<uint> memoryIndices;

        private readonly List<PluWritableMemory> memories;

        /// <summary>
        /// Number of records to send; Validate has already made it equal to the number of memories.
        /// </summary>
        private int count;

        public WritePluMemoryBatchCommand(int scaleNumber, IEnumerable<uint> memoryIndices, IEnumerable<PluWritableMemory> memories, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
        {
            this.scaleNumber = scaleNumber;
            this.parser = parser;
            this.connectionLock = connectionLock;
            this.logger = logger;

            // A null sequence throws ArgumentNullException before validation; an empty pair of
            // lists passes and sends no records.
            var memoryList = memories?.ToList();
            if (memoryList == null)
            {
                throw new ArgumentNullException("memories");
            }

            this.memories = memoryList;

            var memoryIndexList = memoryIndices?.ToList();

            if (memoryIndexList == null)
            {
                throw new ArgumentNullException("memoryIndices");
            }

            this.memoryIndices = memoryIndexList;
            // All problems are collected first, and their combined message goes into a single
            // InvalidOperationException.
            var validated = Validate();
            if (!validated.value)
            {
                throw new InvalidOperationException(validated.ErrorMessage);
            }

            this.count = memoryIndices.Count();

            // Ten records give 10 * 400 + 1000 = 5000 ms, and the lock guard is given 6000.
            this.timeoutDuration = this.count * 400 + 1000;
        }

        public async Task<List<List<string>>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            var ret = new List<List<string>>();

            bool enteredComputerMode = false;
            // The lock is guarded for the whole batch, so no other command can interleave between
            // records.
            using (var alock = await connectionLock.GaurdAsync(true, "WritePluMemoryBatchCommand.SendAndWaitForResponseAsync", timeoutDuration + 1000))
            {
                // Each record's send and wait is cancelled by either the guard token or the
                // caller's token.
                var aggregateToken = CancellationTokenSource.CreateLinkedTokenSource(alock.Token, token);
                try
                {
                    await new EnterComputerModeCommand(scaleNumber, parser, connectionLock, logger).SendAndWaitForResponseAsync(alock.Token);
                    // Set only after enter succeeds, so a failed enter sends no exit.
                    enteredComputerMode = true;

                    // A record that throws ends the loop: later records are not sent, ret is not
                    // returned, and finally still sends the exit command.
                    for (int i = 0; i < this.count; i++)
                    {
                        var memoryIndex = memoryIndices[i];
                        var memory = memories[i];
                        // bypassComputerMode is true because this batch already entered computer
                        // mode; each command keeps its own 2000 ms reply timeout.
                        var command = new WritePluMemoryCommand(scaleNumber, memoryIndex, memory, parser, connectionLock, logger, bypassComputerMode: true);
                        ret.Add(await command.SendAndWaitForResponseAsync(aggregateToken.Token));
                    }
                }
                finally
                {
                    if (enteredComputerMode)
                    {
                        // Exit uses only the guard token, so a cancelled caller token does not
                        // stop it.
                        await new ExitComputerModeCommand(scaleNumber, parser, connectionLock, logger).SendAndWaitForResponseAsync(alock.Token);
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Collects every problem rather than stopping at the first, so one error message can list
        /// all bad records and ranges.
        /// </summary>
        private ReturnedSaveFuncInfoWithValue<bool> Validate()
        {
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            ret.value = true;

            // The index range comes from WritePluMemoryCommand (1 to 6000), so bad indices fail
            // here before any command is built.
            const int minI7Address = WritePluMemoryCommand.MinimumAddress;
            const int maxI7Address = WritePluMemoryCommand.MaximumAddress;

            var validator = new PluMemoryValidator();
            // A count mismatch adds an error and sets value to false, so it fails validation.
            if (memories.Count != memoryIndices.Count)
            {
                ret.value = false;
                ret.AddError("count of memories and memoryIndices must be the same");
            }
            foreach (var item in memories)
            {
                var rett = validator.Validate(item);
                if (!rett.value)
                {
                    ret.value = false;
                }

                // Each record's result, pass or fail, is added to ret.
                ret.AddReturnedValue(rett);
            }

            // An index of 0 or above 6000 fails; the error text, in Persian, names both bounds.
            if (memoryIndices.Exists(x => x < minI7Address || x > maxI7Address))
            {
                ret.value = false;
                ret.AddError($"شماره حافظه ها باید بین {minI7Address} و {maxI7Address} باشد");
            }

            return ret;
        }
    }
}
