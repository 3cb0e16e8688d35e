using System;
using System.Collections;
using Siemens.Fenbelia.IEC61850Logic.SclToolkit;
using Siemens.PTD;
using Siemens.PTD.CommandHandling;
using Siemens.Siprotec.SclNET;

namespace Siemens.Fenbelia.IEC61850Logic.Commands
	{
	/// <summary>
	/// This command is used to move an AccessPoint to another subnet. Some unconnected types
	/// aren't changed at all.
	/// </summary>
	[Serializable()]
	public class MoveAccessPoints:CompositeCommand
		{
		/// <summary>
		/// Constructor for MoveAccessPoints
		/// </summary>
		public MoveAccessPoints()
			{
				m_APIdStructs = new ArrayList();

				m_SourceSubnet = null;					// Source subnet.
				m_TargetSubnet = null;					// Target subnet.

				m_Move = false;
				NameStringId = "Commands.MoveConnectedAPs";
				m_IsUndoable = true;
			}

		ArrayList m_APIdStructs;					// The unique identifiers of the connected APs
		SclIdStructNet[] m_SourceSubnet;			// The source subnet unique identifier.
		SclIdStructNet[] m_TargetSubnet;			// The target subnet unique identifier.

		bool m_Move;								// Defines whether move or add shall be done

		/// <summary>
		/// Initializes the command and fills it with data. This method must
		/// be called before executing.
		/// </summary>
		public bool Initialize(SclConnectedAP[] aps, SclSubNetwork targetsubnet)
			{
				// An empty or null array, a null element or a null target leaves the command
				// unusable and returns false. Ids already added stay in the list, so a failed call
				// should not be followed by another one on the same instance.
				if ((aps == null) || (aps.Length <= 0))
					return false;

				if (aps.Length == 1)
					NameStringId = "Commands.MoveConnectedAP";
				else
					NameStringId = "Commands.MoveConnectedAPs";

				foreach (SclConnectedAP cap in aps)
				{
					if (cap == null)
						return false;
					// Only ids are stored, not objects, so Execute and Undo resolve them again
					// after the model may have been rebuilt.
					m_APIdStructs.Add( cap.IdStructArray ); // should be moved
				}

				if (targetsubnet == null)
					return false;

				m_TargetSubnet = targetsubnet.IdStructArray;
				// Connected APs are moved, while plain access points are added as new connected
				// APs.
				m_Move = true;

				return true;
			}

		/// <summary>
		/// Initializes the command and fills it with data. This method must
		/// be called before executing.
		/// </summary>
		public bool Initialize(SclAccessPoint[] aps, SclSubNetwork targetsubnet)
			{
				if ((aps == null) || (aps.Length <= 0))
					return false;

				if (aps.Length == 1)
					NameStringId = "Commands.MoveConnectedAP";
				else
					NameStringId = "Commands.MoveConnectedAPs";

				foreach (SclAccessPoint ap in aps)
				{
					if (ap == null)
						return false;
					m_APIdStructs.Add( ap.IdStructArray ); // should be added
				}

				if (targetsubnet == null)
					return false;

				m_TargetSubnet = targetsubnet.IdStructArray;
				m_Move = false;

				return true;
			}

		/// <summary>
		/// Performs the Execute operation.
		/// </summary>
		public override bool Execute()
			{
				// Remove all commands
				m_commandStack.Clear();

				if (m_APIdStructs.Count <= 0)
					return false;

				// Execute all commands
				SclSubNetwork subnet =
					SclObjectFinder.ResolveIdStructArray(m_TargetSubnet) as SclSubNetwork;
				if (subnet == null) return false;

				ArrayList AccessPoints = new ArrayList();
				foreach (SclIdStructNet[] id in m_APIdStructs)
				{
					SclContainer sclContainer = SclObjectFinder.ResolveIdStructArray(id);
					if (sclContainer == null)
						return false;
					AccessPoints.Add(sclContainer);
				}

				bool result = true;
				SclSubNetwork startSubnet = null;

				if (m_Move)
				{
					// Move the APs
					foreach (SclConnectedAP ap in AccessPoints)
					{
						MoveConnectedAP cc = new MoveConnectedAP();

						if (startSubnet == null)
						{
							startSubnet = ap.Parent as SclSubNetwork;
							if (startSubnet == null)
								return false;
						}
						else
						{
							SclSubNetwork elemSubnet = ap.Parent as SclSubNetwork;
							if (elemSubnet == null)
							{
								UndoChildCommands();
								return false;
							}

							// All connected APs must come from a single subnet, because only one
							// source subnet is kept for Undo.
							if (elemSubnet != startSubnet)
							{
								UndoChildCommands();
								return false;
							}
						}

						m_SourceSubnet = startSubnet.IdStructArray;

						// Execute the article command
						if ((!cc.Initialize(ap, subnet)) || (!cc.Execute()))
						{
							// Error executing command
							result = false;
							// On the first failure the child commands already done are
							// reversed, so nothing stays moved.
							UndoChildCommands();
							break;
						}
						else
						{
							// Everything went OK.
							m_commandStack.Push(cc);
						}
					}
				}
				else
				{
					// Add the APs
					foreach (SclAccessPoint ap in AccessPoints)
					{
						AddConnectedAP cc = new AddConnectedAP();

						// Execute the article command
						if ((!cc.Initialize(subnet, ap)) || (!cc.Execute()))
						{
							// Error executing command
							result = false;
							UndoChildCommands();
							break;
						}
						else
						{
							// Everything went OK.
							m_commandStack.Push(cc);
						}
					}
				}



				// Indicate that the children have changed.
				if (m_Move)
					BasicTools.RaiseChildMovedEvent(startSubnet, subnet);
				else
				{
					ChildCountChangedEventArgs args = 
						new ChildCountChangedEventArgs(
						subnet, Scl.IDFROM_SclConnectedAP, null);
					BasicTools.RaiseChildCountChangedEvent(args);
				}
				
				// Once all the ids resolve, a failed child command leaves m_IsExecuted false and
				// the earlier ones taken back.
				m_IsExecuted = result;
				return result;
			}

		/// <summary>
		/// Reverses the connected AP moves or additions done so far in Execute.
		/// </summary>
		private void UndoChildCommands()
			{
				while (m_commandStack.Count > 0)
					((Command)m_commandStack.Pop()).Undo();
			}

		/// <summary>
		/// Redoes the command.
		/// </summary>
		public override bool Redo()
			{
				return Execute();
			}

		/// <summary>
		/// Undoes the command.
		/// </summary>
		public override bool Undo()
			{
				// The base class undoes the stacked child commands. The code below only tells
				// listeners which subnets changed.
				bool result = base.Undo();

				if (m_Move) 
				{
					// Move the APs back to where they came from
					SclSubNetwork srcsubnet =
						SclObjectFinder.ResolveIdStructArray(m_SourceSubnet) as SclSubNetwork;
					SclSubNetwork dstsubnet =
						SclObjectFinder.ResolveIdStructArray(m_TargetSubnet) as SclSubNetwork;

					// Indicate that the children have changed.
					BasicTools.RaiseChildMovedEvent(dstsubnet, srcsubnet);
				}
				else
				{
					// Delete the APs added earlier
					SclSubNetwork dstsubnet =
						SclObjectFinder.ResolveIdStructArray(m_TargetSubnet) as SclSubNetwork;

					// Indicate that the children have changed.
					ChildCountChangedEventArgs args = 
						new ChildCountChangedEventArgs(
						dstsubnet, Scl.IDFROM_SclConnectedAP, null);
					BasicTools.RaiseChildCountChangedEvent(args);
				}

				return result;
			}
		}
	}
