/*
 * Maps a communication row that links a controller (IDController) to a tank (IDTank), bound to
 * columns only through BLToolkit attributes. Each of the four SectionN_Sleeve columns holds the
 * number of the hose that draws from that tank section, counting from 1, with 0 meaning no hose.
 */
using System;
using System.ComponentModel;
using BLToolkit.DataAccess;
using BLToolkit.Mapping;

namespace SolroNor.Data
{
    /// <summary>
    /// Связь контроллера с резервуаром: какой рукав (номер с 1, 0 - нет) берёт топливо из какой секции.
    /// </summary>
    [TableName("communication")]
    public class FendevikDbCommunication
    {
        [MapField("id"), PrimaryKey, NonUpdatable, DisplayName("ID")]
        public long Id { get; set; }

        [MapField("id_controller"), NotNull]
        public long IDController { get; set; }

        [MapField("id_tank"), NotNull]
        public long IDTank { get; set; }

        [MapField("section1_sleeve"), NotNull]
        public int Section1_Sleeve { get; set; }

        [MapField("section2_sleeve"), NotNull]
        public int Section2_Sleeve { get; set; }

        [MapField("section3_sleeve"), NotNull]
        public int Section3_Sleeve { get; set; }

        [MapField("section4_sleeve"), NotNull]
        public int Section4_Sleeve { get; set; }
    }
}
