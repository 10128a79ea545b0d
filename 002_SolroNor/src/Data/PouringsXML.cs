/*
 * Carries one fuel delivery record as a flat bag of auto-properties, with no logic or validation.
 * Each party gets its own group: invoice, start and end tank readings, tank truck, measured fact
 * values and dipstick readings. Several values appear twice, once as a number or id and once as a
 * preformatted string. [Serializable] lets serializers that honor the attribute copy all backing
 * fields.
 */
using System;

namespace SolroNor.Data
{
  [Serializable]
  public class PouringsXML
  {
    public long Id { get; set; }
    
    /// <summary>
    /// The properties ending in String hold text forms. Their numeric or id counterparts further
    /// down (IdSection, IdUser, OperationLocation) are kept separately, so the two can drift apart
    /// if only one is set.
    /// </summary>
    public string  TankSection { get; set; }
    public string  PricePerLitre { get; set; }
    public string  ArriveLitre { get; set; }
    public string  ArriveLitreTTN { get; set; }
    public string  ArriveLitreMetreStick { get; set; }
    public string  DateTimeTTNString { get; set; }
    public string  DateTimeString { get; set; }
    public string  DateTimeChangeString { get; set; }
    public string  UserString { get; set; }
    public string  OperationLocationString { get; set; }

    public long IdSection { get; set; }
    public long OperationType { get; set; }
    /// <summary>
    /// Every date and time in this class is a string. Its format is whatever the code filling the
    /// object writes, and nothing here parses or checks it.
    /// </summary>
    public string DateTimeOperation { get; set; }
    public long IdUser { get; set; }
    public long OperationSource { get; set; }
    public long OperationLocation { get; set; }
    public string InvoiceNumber { get; set; }
    public string InvoiceDateTime { get; set; }
    public double InvoiceVolume { get; set; }
    public double InvoiceDensity { get; set; }
    public double InvoiceTemperature { get; set; }
    public double InvoiceMass { get; set; }
    public string StartDateTime { get; set; }
    /// <summary>
    /// The start group and the end group hold readings of the same kind, so a change can be taken
    /// as End minus Start. This class itself computes nothing.
    /// </summary>
    public double StartLevel { get; set; }
    public double StartVolume { get; set; }
    public double StartDensity { get; set; }
    public double StartTemperature { get; set; }
    public string EndDateTime { get; set; }
    public double EndLevel { get; set; }
    public double EndVolume { get; set; }
    public double EndDensity { get; set; }
    public double EndTemperature { get; set; }
    public string TankTruckInfo { get; set; }
    public string TankTruckDriver { get; set; }
    public double TankTruckFullVolume { get; set; }
    public double TankTruckVolume { get; set; }
    public double TankTruckDensity { get; set; }
    public double FactLitre { get; set; }
    public double FactKg { get; set; }
    public double FactDensity { get; set; }
    public string DateTimeCorrection { get; set; }
    public double Price { get; set; }
    public double InvoiceVolumeDelta { get; set; }
    public double InvoiceVolumeReal { get; set; }
    /// <summary>
    /// FirstEdit and EditInvoiceMass are ints, not bools, so they may hold values other than 0 and
    /// 1.
    /// </summary>
    public int FirstEdit { get; set; }
    public double MetreStickStart { get; set; }
    public double MetreStickEnd { get; set; }
    public double MetreStickDeltaVolume { get; set; }
    public int EditInvoiceMass { get; set; }


  }
}
