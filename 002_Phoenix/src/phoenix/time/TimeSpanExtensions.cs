/*
 * Formats a TimeSpan with a small pattern language. A doubled letter prints a two-digit field and
 * a single letter the unpadded value. Lowercase gives the component, uppercase the truncated
 * total. Text between single quotes is copied literally, and any other character passes through.
 */
using System;
using System.Text;

namespace phoenix.time
{
	public static class TimeSpanExtensions
	{
		public static string ToString(this TimeSpan span, string format)
		{
			bool flag = false;
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < format.Length; i++)
			{
				// A quote toggles literal mode and is never written itself.
				if (format[i] == '\'')
				{
					flag = !flag;
				}
				else if (flag)
				{
					stringBuilder.Append(format[i]);
				}
				else
				{
					bool flag2 = false;
					// Example: "hh:m" on 1h 5m prints "01:5", and "HH" on 1 day 2 hours prints
					// "26".
					if (i < format.Length - 1 && format[i] == format[i + 1])
					{
						i++;
						switch (format[i])
						{
						case 'd':
							stringBuilder.AppendFormat("{0:D2}", span.Days);
							break;
						case 'D':
							stringBuilder.AppendFormat("{0:D2}", (int)span.TotalDays);
							break;
						case 'h':
							stringBuilder.AppendFormat("{0:D2}", span.Hours);
							break;
						case 'H':
							stringBuilder.AppendFormat("{0:D2}", (int)span.TotalHours);
							break;
						case 'm':
							stringBuilder.AppendFormat("{0:D2}", span.Minutes);
							break;
						case 'M':
							stringBuilder.AppendFormat("{0:D2}", (int)span.TotalMinutes);
							break;
						case 's':
							stringBuilder.AppendFormat("{0:D2}", span.Seconds);
							break;
						case 'S':
							stringBuilder.AppendFormat("{0:D2}", (int)span.TotalSeconds);
							break;
						default:
							flag2 = true;
							// A doubled unknown letter such as "xx" steps back, so only the first
							// is copied here and the second on the next pass.
							i--;
							break;
						}
					}
					else
					{
						flag2 = true;
					}
					if (flag2)
					{
						switch (format[i])
						{
						case 'd':
							stringBuilder.Append(span.Days);
							break;
						case 'D':
							stringBuilder.Append((int)span.TotalDays);
							break;
						case 'h':
							stringBuilder.Append(span.Hours);
							break;
						case 'H':
							stringBuilder.Append((int)span.TotalHours);
							break;
						case 'm':
							stringBuilder.Append(span.Minutes);
							break;
						case 'M':
							stringBuilder.Append((int)span.TotalMinutes);
							break;
						case 's':
							stringBuilder.Append(span.Seconds);
							break;
						case 'S':
							stringBuilder.Append((int)span.TotalSeconds);
							break;
						default:
							stringBuilder.Append(format[i]);
							break;
						}
					}
				}
			}
			return stringBuilder.ToString();
		}
	}
}
