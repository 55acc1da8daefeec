/*
 * Holds one lazily created shared instance that stores the tree control DeviceObjectTreeControl
 * registers when it loads outside the designer.
 */
using System;
using Selnetix.Controls;

namespace Selnetix.LK.DeviceManager
{
	public class DeviceTreeManager
	{
		private static DeviceTreeManager m_Single;

		public static DeviceTreeManager Single
		{
			get
			{
				if (m_Single == null)
				{
					m_Single = new DeviceTreeManager();
				}

				return m_Single;
			}
		}

		public TreeControl DeviceTreeCtr
		{
			get;
			set;
		}
	}
}
