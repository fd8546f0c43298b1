/*
 * Carries the status of one flight leg as a flat set of public string fields, grouped into carrier
 * and equipment, departure, arrival and baggage values. No field is parsed or checked here, so
 * whatever fills the object decides the format of each value, including the dates and times.
 */
namespace BriroLixLogic.DataExchange
{
	/// <summary>
	/// Holds the status data of a single flight leg.
	/// </summary>
	public class FlightLeg
	{
		public string CarrierCode;
		public string CarrierName;
		public string FlightDesignation1;
		public string FlightNum;
		public string Equipment;
		/// <summary>
		/// Each ...Changed field is a separate string next to its paired value, and nothing in this
		/// class links the two or keeps them in step.
		/// </summary>
		public string EquipmentChanged;
		public string DepartureCityCode;
		public string DepartureCityName;
		public string DepartureAirportCode;
		public string DepartureAirportName;
		public string DepartureDelayStatusCode;
		public string DepartureDelayStatusDescription;
		public string DepartureDelayStatusDetailsCode;
		public string DepartureDelayStatusDetailsDescription;
		public string DepartureDelayReasonCode;
		public string DepartureDelayReasonDescription;
		public string DepartureDateScheduled;
		public string DepartureDateEstimated;
		public string DepartureDateActual;
		public string DepartureDateChanged;
		public string DepartureTerminal;
		public string DepartureTerminalChanged;
		public string DepartureGate;
		public string DepartureGateChanged;
		public string ArrivalCityCode;
		public string ArrivalCityName;
		public string ArrivalAirportCode;
		public string ArrivalAirportName;
		public string ArrivalDelayStatusCode;
		public string ArrivalDelayStatusDescription;
		public string ArrivalDelayStatusDetailsCode;
		public string ArrivalDelayStatusDetailsDescription;
		public string ArrivalDelayReasonCode;
		public string ArrivalDelayReasonDescription;
		public string ArrivalDateScheduled;
		public string ArrivalDateEstimated;
		public string ArrivalDateActual;
		public string ArrivalDateChanged;
		public string ArrivalTerminalActualOrScheduled;
		public string ArrivalTerminalChanged;
		public string ArrivalGateActualOrScheduled;
		public string ArrivalGateChanged;
		public string BaggageClaim;
		public string BaggageClaimChanged;
		public string LastFlightStatusUpdate;

		/// <summary>
		/// The empty constructor leaves every field null, so readers must expect null for any value
		/// that was never assigned.
		/// </summary>
		public FlightLeg()
		{
		}
	}
}
