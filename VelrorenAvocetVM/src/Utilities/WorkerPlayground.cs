/*
 * Maps a caller's local progress, from 0 to LocalMax, onto an integer worker progress between
 * WorkerMin and WorkerMax. Setting LocalProgress clamps it to LocalMax and clears a cached worker
 * value, and the WorkerProgress getter rebuilds that value when it is next read. A child
 * playground can be built over part of a parent's local range, so that the child's full run covers
 * only that part of the parent's worker range. Bounds are XML attributes, and LocalProgress is
 * written through a separate attribute property whose setter skips clamping.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics;

namespace Velroren.AvocetVM.Utilities
{
	[Serializable]
	public class WorkerPlayground
	{
		#region Local Progress members

		[XmlAttribute]
		public decimal LocalMax { get { return _localMax; } set { _localMax = value; } }

		private decimal _localMax;
		public decimal DefaultLocalMax { get { return _defaultLocalMax; } }
		private const decimal _defaultLocalMax = 100;

		[XmlIgnore]
		public decimal LocalProgress { [DebuggerStepThrough]get { return _localProgress; } set { _SetLocalProgress(value, false); } }
		[XmlAttribute("LocalProgress")]
		public decimal LocalProgressForXml { get { return _localProgress; } set { _localProgress = value; } }

		/// <summary>
		/// Values above _localMax are stored as _localMax, and lower values, negatives included,
		/// are stored as given. The force flag lets the constructors and InitializeBounds clear the
		/// cache even when progress is already 0.
		/// </summary>
		private void _SetLocalProgress(decimal value, bool force)
		{
			if (value != _localProgress || force)
			{
				if (value <= _localMax)
				{
					_localProgress = value;
				}
				else
				{
					_localProgress = _localMax;
				}

				_workerProgress = null;
			}
		}

		private decimal _localProgress;

		#endregion Local Progress members

		#region Worker Progress members

		[XmlIgnore]
		public int WorkerProgress
		{
			get
			{
				if (_workerProgress == null)
				{
					decimal percentLocalProgress = 1;

					// A LocalMax of 0 counts as complete, so worker progress equals WorkerMax.
					// Example: local 25 of 100 with worker bounds 20 to 60 gives 20 + 0.25 * 40 =
					// 30.
					if (_localMax > 0)
					{
						percentLocalProgress = _localProgress / _localMax;
					}
					else
					{
						percentLocalProgress = 1;
					}

					decimal workerRange = _workerMax - _workerMin;

					decimal progress = _workerMin + (percentLocalProgress * workerRange);
					// Convert.ToInt32 rounds to the nearest integer, and a half goes to the even
					// neighbour, so 30.5 becomes 30 and 31.5 becomes 32.
					_workerProgress = Convert.ToInt32(progress);
				}

				return _workerProgress.Value;
			}
		}

		[XmlAttribute]
		public decimal WorkerMin { get { return _workerMin; } set { _workerMin = value; } }

		[XmlAttribute]
		public decimal WorkerMax { get { return _workerMax; } set { _workerMax = value; } }

		private int? _workerProgress;
		private decimal _workerMin;
		private decimal _workerMax;

		#endregion Worker Progress members

		public WorkerPlayground()
		{
			_workerMin = 0;
			_workerMax = 100;

			_localMax = DefaultLocalMax;
			_SetLocalProgress(0, true);
		}
		public WorkerPlayground(int workerMin, int workerMax)
		{
			_workerMin = workerMin;
			_workerMax = workerMax;

			_localMax = DefaultLocalMax;
			_SetLocalProgress(0, true);
		}

		/// <summary>
		/// Example: a parent with worker bounds 0 to 100 and LocalMax 100, given the part 50 to 75,
		/// yields worker bounds 50 to 75 for this child.
		/// </summary>
		[DebuggerStepThrough]
		public WorkerPlayground(WorkerPlayground parentPlayground, decimal parentLocalMin, decimal parentLocalMax)
		{
			_workerMin = _ToWorkerProgress(parentPlayground, parentLocalMin);
			_workerMax = _ToWorkerProgress(parentPlayground, parentLocalMax);

			_localMax = DefaultLocalMax;
			_SetLocalProgress(0, true);
		}

		public void SetProgressComplete()
		{
			_SetLocalProgress(_localMax, false);
		}
		public void InitializeBounds(decimal localMax)
		{
			if (localMax < 0)
			{
				throw new ArgumentOutOfRangeException("localMax", "localMax should be greater than or equal to 0.");
			}

			_localMax = localMax;
			_SetLocalProgress(0, true);
		}

		/// <summary>
		/// Applies the same scaling as the WorkerProgress getter, but without rounding, so child
		/// bounds can be fractional.
		/// </summary>
		[DebuggerStepThrough]
		private static decimal _ToWorkerProgress(WorkerPlayground parentPlayground, decimal parentLocalProgress)
		{
			decimal percentLocalProgress = 1;

			if (parentPlayground.LocalMax > 0)
			{
				percentLocalProgress = parentLocalProgress / parentPlayground.LocalMax;
			}
			else
			{
				percentLocalProgress = 1;
			}

			decimal progess = parentPlayground.WorkerMin + (percentLocalProgress * (parentPlayground.WorkerMax - parentPlayground.WorkerMin));

			return progess;
		}

		/// <summary>
		/// Returns the given playground, or a new one with worker bounds 0 to 100 when it is null,
		/// so callers can always report progress.
		/// </summary>
		public static WorkerPlayground EnsureValid(WorkerPlayground playground)
		{
			WorkerPlayground ret = playground;
			if (ret == null)
			{
				ret = new WorkerPlayground(0, 100);
			}

			return ret;
		}
	}
}
