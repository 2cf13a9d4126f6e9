/*
 * Works out a bill of materials and a total price for the current design. CalculationOutputDisplay
 * walks the antenna controls and then the zone controls in _listArea, turning antenna kinds and
 * per-zone microphone counts into unit quantities. It prices those quantities from
 * Settings.Default, using project prices when IsImportPrj is set and otherwise application prices
 * chosen by Common.ToolLanguage. It returns quantities and total in a dictionary keyed by
 * StringResolver strings. CalculationEstimateAmount takes such a dictionary, checks that a set of
 * its counts sums to a given count, and then rewrites the total in place. SetAntennaLvl separately
 * colours an antenna's first shape by its power level, and the DNP flag decides which prices the
 * DR and DE200DNP counts use.
 */
using EasyWxDesign.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EasyWxDesign;

/// <summary>
/// Implémente la classe Arithmetic
/// </summary>
public partial class Arithmetic
{
    /// <summary>
    /// Fonction pour afficher la puissance de l'antenne
    /// </summary>
    private void SetAntennaLvl(ContentControl cc)
    {
        // cc.Tag must hold an AntennaModel; otherwise antenna is null and the first type test
        // below throws NullReferenceException.
        var antenna = cc.Tag as AntennaModel;
        // Each handled type reaches its shape the same way: Content is a Grid, its first child a
        // StackPanel, and that panel's first child is the shape whose Fill is set. High maps to
        // LimeGreen, Middle to Orange and Low to Red. Antenna types other than Sub100, Sub200,
        // Sub200A and Sub152 fall through every test, and the method leaves the control unchanged.
        if (antenna.AntennaType == Common.AntennaType.Sub100)
        {
            if(antenna.Alvl == Common.PowerLvl.High)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.LimeGreen;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Middle)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.Orange;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Low)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.Red;
                return;
            }
            
            // Reached when Alvl is none of High, Middle or Low. The shape then keeps whatever Fill
            // it already had.
            return;
        }

        if (antenna.AntennaType == Common.AntennaType.Sub200)
        {
            if (antenna.Alvl == Common.PowerLvl.High)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.LimeGreen;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Middle)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.Orange;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Low)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.Red;
                return;
            }

            return;
        }

        // Sub200A differs from the other three handled types because its first shape is cast to
        // Path, not Polygon. If the element is another type, the as-cast gives null and the Fill
        // assignment throws.
        if (antenna.AntennaType == Common.AntennaType.Sub200A)
        {
            if (antenna.Alvl == Common.PowerLvl.High)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Path)).Fill = Brushes.LimeGreen;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Middle)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Path)).Fill = Brushes.Orange;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Low)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Path)).Fill = Brushes.Red;
                return;
            }

            return;
        }

        // Sub152 follows exactly the same Polygon path and colour mapping as Sub100 and Sub200.
        if (antenna.AntennaType == Common.AntennaType.Sub152)
        {
            if (antenna.Alvl == Common.PowerLvl.High)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.LimeGreen;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Middle)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.Orange;
                return;
            }

            if (antenna.Alvl == Common.PowerLvl.Low)
            {
                ((((cc.Content as Grid).Children[0] as StackPanel).Children[0] as System.Windows.Shapes.Polygon)).Fill = Brushes.Red;
                return;
            }
            
            return;
        }
    }

    /// <summary>
    /// DNP (alternate) price flag read by the price sums below; nothing in MainWnd sets it, so it
    /// stays false.
    /// </summary>
    private bool _isDnpMode;
    /// <summary>
    /// Public read of _isDnpMode. Every pricing branch in this file calls it to choose between DNP
    /// and ordinary prices for the DR202, DR204 and DE200DNP counts.
    /// </summary>
    public bool IsDnpMode()
    {
        return this._isDnpMode;
    }

    /// <summary>
    /// Fonction pour vérifier si l'antenne est fonctionnelle avec la solution SR200A
    /// </summary>
    private bool IsAntennaSR200A(AntennaModel am)
    {
        // True for exactly four kinds: Antenna200A, StandAlone200A, Main200A and Sub200A.
        // CalculationOutputDisplay uses it to count two SA250DNP units for such an antenna instead
        // of one.
        return am.AntennaType == Common.AntennaType.Antenna200A || am.AntennaType == Common.AntennaType.StandAlone200A || am.AntennaType == Common.AntennaType.Main200A || am.AntennaType == Common.AntennaType.Sub200A;
    }

    /// <summary>
    /// Fonction pour calculer les quantités de matériel et le prix total
    /// </summary>
    public Dictionary<string, double> CalculationOutputDisplay()
    {
        // All counters are locals that start at zero on each call, so quantities never carry over
        // from an earlier call. The result reflects only the antenna and zone lists as read during
        // this call.
        int cntSR202 = 0;
        int cntSR204 = 0;
        int cntDE200 = 0;
        int cntSA250 = 0;
        int cntST200 = 0;
        int cntSZ200 = 0;
        int cntDA001 = 0;
        int cntDR202 = 0;
        int cntDR204 = 0;
        int cntDE200DNP = 0;
        int cntSA250DNP = 0;
        int cntST200DNP = 0;
        int cntSZ200DNP = 0;
        int cntSZ600 = 0;
        int cntDP104 = 0;
        int cntSR102A = 0;
        int cntSP104 = 0;
        int cntSR152 = 0;
        int cntST200SR152 = 0;
        int cntST400 = 0;
        int cntSZ200SR152 = 0;
        int cntMain200 = 0;
        int cntSync200 = 0;
        // Assigned in full by exactly one of the three pricing branches below, and then raised by
        // the three DR terms.
        double totalValue = 0;

        // Récupération des différents matériels
        _listAnt = GetAllAntennaList();
        // _listAnt is refilled from GetAllAntennaList just above. _listArea, the zone list, is not
        // refreshed here and is read as it stands.
        foreach (ContentControl cc in _listAnt)
        {
            // Each antenna control's Tag must hold an AntennaModel; a null here throws at the
            // first type test that reads it.
            var antenna = cc.Tag as AntennaModel;

            // The three checks run in order and the first match wins, so an antenna seen as SR200A
            // is never also counted as SR200. Any antenna matching none of the three is counted as
            // one SR102A.
            if (IsSR200A(cc))
            {
                if (IsAntennaSR200A(antenna))
                {
                    // Example: a Sub200A antenna in an SR200A setup adds 2 to cntSA250DNP, while a
                    // Main200 antenna in the same setup adds 1 and also raises cntMain200.
                    cntSA250DNP += 2;
                }
                else
                {
                    cntSA250DNP++;
                }
                // Main200 is counted in both SR200 branches, but Sync200 only in the
                // SR200-without-A branch. Both counts are read again only when DA001 is derived
                // after the zone loop.
                if (antenna.AntennaType == Common.AntennaType.Main200)
                {
                    cntMain200++;
                }
            }
            else if (IsSR200WithoutA(cc))
            {
                cntSA250++;
                if (antenna.AntennaType == Common.AntennaType.Main200)
                {
                    cntMain200++;
                }
                else if (antenna.AntennaType == Common.AntennaType.Sync200)
                {
                    cntSync200++;
                }
            }
            else if (IsSR152(cc))
            {
                cntSR152++;
            }
            else
            {
                cntSR102A++;
            }
        }

        // Récupération des différentes zones
        foreach (ContentControl cc in _listArea)
        {
            // Each zone control's Tag must hold an AreaModel, since ar is dereferenced
            // immediately.
            var ar = cc.Tag as AreaModel;

            // Zone en mode SR200A
            if (ar.AreaType == Common.AreaType.SR200A)
            {
                if (Common.Language.JP == Common.ToolLanguage)
                {
                    // In the JP table, the base unit alternates by microphone pair: DR202 for
                    // 1–2 and DR204 for 3–4. One DE200DNP is added per further group of four. For
                    // example, 10 mics gives DR202 + 2 DE200DNP. A MicCount of 0 still gets a
                    // DR202. Above 16 no DR or DE200DNP unit is added, though ST200DNP and SZ600
                    // below still count every microphone.
                    if (ar.MicCount <= 2) { cntDR202++; }
                    else if (ar.MicCount <= 4 && ar.MicCount > 2) { cntDR204++; }
                    else if (ar.MicCount <= 6 && ar.MicCount > 4) { cntDR202++; cntDE200DNP++; }
                    else if (ar.MicCount <= 8 && ar.MicCount > 6) { cntDR204++; cntDE200DNP++; }
                    else if (ar.MicCount <= 10 && ar.MicCount > 8) { cntDR202++; cntDE200DNP += 2; }
                    else if (ar.MicCount <= 12 && ar.MicCount > 10) { cntDR204++; cntDE200DNP += 2; }
                    else if (ar.MicCount <= 14 && ar.MicCount > 12) { cntDR202++; cntDE200DNP += 3; }
                    else if (ar.MicCount <= 16 && ar.MicCount > 14) { cntDR204++; cntDE200DNP += 3; }
                }
                else if (Common.ToolLanguage == Common.Language.EN)
                {
                    // The English table goes up to 24 microphones and mixes DR202 and DR204 units;
                    // for example, 10 mics gives DR202 + DR204 + one DE200DNP. Above 24 it adds
                    // nothing. If the language is neither JP nor English, SR200A zones get no DR
                    // or DE200DNP units at all.
                    if (ar.MicCount <= 2) { cntDR202++; }
                    else if (ar.MicCount <= 4 && ar.MicCount > 2) { cntDR204++; }
                    else if (ar.MicCount <= 6 && ar.MicCount > 4) { cntDR202++; cntDR204++; }
                    else if (ar.MicCount <= 8 && ar.MicCount > 6) { cntDR204++; cntDE200DNP++; }
                    else if (ar.MicCount <= 10 && ar.MicCount > 8) { cntDR202++; cntDR204++; cntDE200DNP++; }
                    else if (ar.MicCount <= 12 && ar.MicCount > 10) { cntDR204 += 2; cntDE200DNP++; }
                    else if (ar.MicCount <= 16 && ar.MicCount > 12) { cntDR204 += 2; cntDE200DNP += 2; }
                    else if (ar.MicCount <= 18 && ar.MicCount > 16) { cntDR202++; cntDR204 += 2; cntDE200DNP += 2; }
                    else if (ar.MicCount <= 20 && ar.MicCount > 18) { cntDR204 += 3; cntDE200DNP += 2; }
                    else if (ar.MicCount <= 24 && ar.MicCount > 20) { cntDR204 += 3; cntDE200DNP += 3; }
                }
                // Each SR200A microphone gets one ST200DNP whatever the language. SZ600 is
                // MicCount divided by four and rounded up, built as the floor plus one when a
                // remainder exists. For example, 10 mics gives 2 + 1 = 3 SZ600, and 8 mics gives
                // exactly 2.
                cntST200DNP += ar.MicCount;
                cntSZ600 += (int)Math.Floor(ar.MicCount / 4d);
                if (ar.MicCount % 4 != 0)
                {
                    cntSZ600++;
                }
                // continue stops an SR200A zone from also reaching the fallback counting at the
                // end of the loop body.
                continue;
            }

            // Zone en mode SR200
            if (ar.AreaType == Common.AreaType.SR200)
            {
                // This uses the same pair and extension table as the JP SR200A one, for every
                // language, and covers up to 16 microphones. A count of 0 still gets an SR202.
                if (ar.MicCount <= 2) { cntSR202++; }
                else if (ar.MicCount <= 4 && ar.MicCount > 2) { cntSR204++; }
                else if (ar.MicCount <= 6 && ar.MicCount > 4) { cntSR202++; cntDE200++; }
                else if (ar.MicCount <= 8 && ar.MicCount > 6) { cntSR204++; cntDE200++; }
                else if (ar.MicCount <= 10 && ar.MicCount > 8) { cntSR202++; cntDE200 += 2; }
                else if (ar.MicCount <= 12 && ar.MicCount > 10) { cntSR204++; cntDE200 += 2; }
                else if (ar.MicCount <= 14 && ar.MicCount > 12) { cntSR202++; cntDE200 += 3; }
                else if (ar.MicCount <= 16 && ar.MicCount > 14) { cntSR204++; cntDE200 += 3; }
                // Each SR200 microphone gets one ST200, and SZ200 is MicCount halved and rounded
                // up. For example, 5 mics gives 5 ST200 and 2 + 1 = 3 SZ200, and 0 mics adds
                // nothing here.
                cntST200 += ar.MicCount;
                cntSZ200 += (int)Math.Floor(ar.MicCount / 2d);
                if (ar.MicCount % 2 != 0)
                {
                    cntSZ200++;
                }
                continue;
            }

            // Zone en mode SR152
            if (ar.AreaType == Common.AreaType.SR152)
            {
                // SP104 uses Math.Ceiling directly on a quarter of the count. For example, 5 mics
                // gives ceil(1.25) = 2 SP104, 5 ST200SR152 and 3 SZ200SR152.
                cntSP104 += (int)Math.Ceiling(ar.MicCount / 4d);
                cntST200SR152 += ar.MicCount;
                cntSZ200SR152 += (int)Math.Floor(ar.MicCount / 2d);
                if (ar.MicCount % 2 != 0)
                {
                    cntSZ200SR152++;
                }
                // Like the two branches above, continue keeps this zone out of the fallback
                // counting below.
                continue;
            }
            // Any zone type not matched above is counted like SR152 but without SP104. For
            // example, 3 mics adds 3 ST200SR152 and 1 + 1 = 2 SZ200SR152.
            cntST200SR152 += ar.MicCount;
            cntSZ200SR152 += (int)Math.Floor(ar.MicCount / 2d);
            if (ar.MicCount % 2 != 0)
            {
                cntSZ200SR152++;
            }
        }
        // DA001 is only counted for JP: one per Main200 or Sync200 antenna.
        if (Common.ToolLanguage == Common.Language.JP)
        {
            // This runs after both loops, so it uses the final Main200 and Sync200 totals. In
            // other languages cntDA001 stays 0.
            cntDA001 += cntMain200 + cntSync200;
        }

        // Calcul du prix total
        if (IsImportPrj)
        {
            // Project prices apply when IsImportPrj is set, whatever the language. SR152 falls
            // back to the application price AppSR152 when PrjSR152 is 0. Several counts share one
            // price: SA250 and SA250DNP; ST200, ST200DNP and ST200SR152; SZ200, SZ200DNP and
            // SZ200SR152. cntDP104 and cntSP104 are both priced at PrjSP104.
            totalValue = (double)cntSR202 * Settings.Default.PrjSR202 + (double)cntSR204 * Settings.Default.PrjSR204 + (double)cntDE200 * Settings.Default.PrjSE200 + (double)cntSA250 * Settings.Default.PrjSA250 + (double)cntST200 * Settings.Default.PrjST200 + (double)cntSZ200 * Settings.Default.PrjSZ200 + (double)cntDA001 * Settings.Default.PrjSA001 + (double)cntSA250DNP * Settings.Default.PrjSA250 + (double)cntST200DNP * Settings.Default.PrjST200 + (double)cntSZ200DNP * Settings.Default.PrjSZ200 + (double)cntSZ600 * Settings.Default.PrjSZ600 + (double)cntDP104 * Settings.Default.PrjSP104 + (double)cntSR102A * Settings.Default.PrjSR102A + (double)cntSP104 * Settings.Default.PrjSP104 + (double)cntSR152 * (Settings.Default.PrjSR152 != 0 ? Settings.Default.PrjSR152 : Settings.Default.AppSR152) + (double)cntST200SR152 * Settings.Default.PrjST200 + (double)cntST400 * Settings.Default.PrjST400 + (double)cntSZ200SR152 * Settings.Default.PrjSZ200;

            // Mode DNP
            if (IsDnpMode())
            {
                // In DNP mode the DR202, DR204 and DE200DNP counts use their own DNP project
                // prices, added on top of the sum above.
                totalValue += (double)cntDR202 * Settings.Default.PrjSR202DNP;
                totalValue += (double)cntDR204 * Settings.Default.PrjSR204DNP;
                totalValue += (double)cntDE200DNP * Settings.Default.PrjSE200DNP;
            }
            else
            {
                // Outside DNP mode the DR units cost the same as their SR counterparts. For
                // example, 2 DR202 add 2 × PrjSR202, just as 2 SR202 would.
                totalValue += (double)cntDR202 * Settings.Default.PrjSR202;
                totalValue += (double)cntDR204 * Settings.Default.PrjSR204;
                totalValue += (double)cntDE200DNP * Settings.Default.PrjSE200;
            }
        }
        else
        {
            // Without an imported project, the price set depends only on the tool language.
            if (Common.ToolLanguage == Common.Language.EN)
            {
                // The English tool takes every price from the EN application settings.
                totalValue = (double)cntSR202 * Settings.Default.AppSR202EN + (double)cntSR204 * Settings.Default.AppSR204EN + (double)cntDE200 * Settings.Default.AppSE200EN + (double)cntSA250 * Settings.Default.AppSA250EN + (double)cntST200 * Settings.Default.AppST200EN + (double)cntSZ200 * Settings.Default.AppSZ200EN + (double)cntDA001 * Settings.Default.AppSA001EN + (double)cntSA250DNP * Settings.Default.AppSA250EN + (double)cntST200DNP * Settings.Default.AppST200EN + (double)cntSZ200DNP * Settings.Default.AppSZ200EN + (double)cntSZ600 * Settings.Default.AppSZ600EN + (double)cntDP104 * Settings.Default.AppSP104EN + (double)cntSR102A * Settings.Default.AppSR102AEN + (double)cntST200SR152 * Settings.Default.AppST200EN + (double)cntST400 * Settings.Default.AppST400EN + (double)cntSZ200SR152 * Settings.Default.AppSZ200EN;

                // Mode DNP
                if (IsDnpMode())
                {
                    // English DNP prices replace the ordinary EN prices for the three DR-related
                    // counts only.
                    totalValue += (double)cntDR202 * Settings.Default.AppSR202DNPEN;
                    totalValue += (double)cntDR204 * Settings.Default.AppSR204DNPEN;
                    totalValue += (double)cntDE200DNP * Settings.Default.AppSE200DNPEN;
                }
                else
                {
                    // Outside DNP mode the English DR counts are priced as SR202, SR204 and SE200
                    // at the EN rates.
                    totalValue += (double)cntDR202 * Settings.Default.AppSR202EN;
                    totalValue += (double)cntDR204 * Settings.Default.AppSR204EN;
                    totalValue += (double)cntDE200DNP * Settings.Default.AppSE200EN;
                }
            }
            else
            {
                // Every language other than English, JP included, uses the plain application
                // prices. This sum also covers SP104 and SR152 at AppSP104 and AppSR152.
                totalValue = (double)cntSR202 * Settings.Default.AppSR202 + (double)cntSR204 * Settings.Default.AppSR204 + (double)cntDE200 * Settings.Default.AppSE200 + (double)cntSA250 * Settings.Default.AppSA250 + (double)cntST200 * Settings.Default.AppST200 + (double)cntSZ200 * Settings.Default.AppSZ200 + (double)cntDA001 * Settings.Default.AppSA001 + (double)cntSA250DNP * Settings.Default.AppSA250 + (double)cntST200DNP * Settings.Default.AppST200 + (double)cntSZ200DNP * Settings.Default.AppSZ200 + (double)cntSZ600 * Settings.Default.AppSZ600 + (double)cntDP104 * Settings.Default.AppSP104 + (double)cntSR102A * Settings.Default.AppSR102A + (double)cntSP104 * Settings.Default.AppSP104 + (double)cntSR152 * Settings.Default.AppSR152 + (double)cntST200SR152 * Settings.Default.AppST200 + (double)cntST400 * Settings.Default.AppST400 + (double)cntSZ200SR152 * Settings.Default.AppSZ200;

                // Mode DNP
                if (IsDnpMode())
                {
                    // The application DNP prices replace the ordinary ones for the DR202, DR204
                    // and DE200DNP counts.
                    totalValue += (double)cntDR202 * Settings.Default.AppSR202DNP;
                    totalValue += (double)cntDR204 * Settings.Default.AppSR204DNP;
                    totalValue += (double)cntDE200DNP * Settings.Default.AppSE200DNP;
                }
                else
                {
                    // Outside DNP mode the DR counts fall back to the ordinary SR202, SR204 and
                    // SE200 application prices.
                    totalValue += (double)cntDR202 * Settings.Default.AppSR202;
                    totalValue += (double)cntDR204 * Settings.Default.AppSR204;
                    totalValue += (double)cntDE200DNP * Settings.Default.AppSE200;
                }
            }
        }

        // The keys come from StringResolver, and CalculationEstimateAmount reads the same keys. Changing
        // a key here requires the same change there. The last entry holds the total price, not a
        // quantity.
        return new Dictionary<string, double>
        {
            { StringResolver.Resolve(1491299995), (double)cntSR202 },
            { StringResolver.Resolve(1491299983), (double)cntSR204 },
            { StringResolver.Resolve(1491299971), (double)cntDE200 },
            { StringResolver.Resolve(1491300023), (double)cntSA250 },
            { StringResolver.Resolve(1491300011), (double)cntST200 },
            { StringResolver.Resolve(1491300063), (double)cntSZ200 },
            { StringResolver.Resolve(1491300051), (double)cntDA001 },
            { StringResolver.Resolve(1491300039), (double)cntDR202 },
            { StringResolver.Resolve(1491300090), (double)cntDR204 },
            { StringResolver.Resolve(1491300073), (double)cntDE200DNP },
            { StringResolver.Resolve(1491299868), (double)cntSA250DNP },
            { StringResolver.Resolve(1491299859), (double)cntST200DNP },
            { StringResolver.Resolve(1491299846), (double)cntSZ200DNP },
            { StringResolver.Resolve(1491299893), (double)cntSZ600 },
            { StringResolver.Resolve(1491299881), (double)cntDP104 },
            { StringResolver.Resolve(1491299933), (double)cntSR102A },
            { StringResolver.Resolve(1491299920), (double)cntSP104 },
            { StringResolver.Resolve(1491299910), (double)cntSR152 },
            { StringResolver.Resolve(1491299962), (double)cntST200SR152 },
            { StringResolver.Resolve(1491299950), (double)cntST400 },
            { StringResolver.Resolve(1491299938), (double)cntSZ200SR152 },
            { StringResolver.Resolve(1491300246), totalValue }
        };
    }

    /// <summary>
    /// Fonction pour vérifier le nombre de micros et recalculer le prix total
    /// </summary>
    public bool
CalculationEstimateAmount(Dictionary<string, double> dico, int cnt)
    {
        // Precondition: dico must hold every key read in this method, including the total key that
        // CalculationOutputDisplay fills last. A missing key makes the indexer throw
        // KeyNotFoundException. The summed entries include the three per-microphone counts that
        // CalculationOutputDisplay builds from MicCount. When their sum differs from cnt, the method
        // returns false and leaves the stored total untouched. The comparison is exact, so the
        // entries are expected to be whole numbers; for example, 6 + 4 matches a cnt of 10.
        if (dico[StringResolver.Resolve(1491299859)] + dico[StringResolver.Resolve(1491300232)] + dico[StringResolver.Resolve(1491300287)] + dico[StringResolver.Resolve(1491300274)] + dico[StringResolver.Resolve(1491300257)] + dico[StringResolver.Resolve(1491300011)] + dico[StringResolver.Resolve(1491300308)] + dico[StringResolver.Resolve(1491299962)] + dico[StringResolver.Resolve(1491299950)] + dico[StringResolver.Resolve(1491300296)] + dico[StringResolver.Resolve(1491300348)] + dico[StringResolver.Resolve(1491300336)] + dico[StringResolver.Resolve(1491300324)] + dico[StringResolver.Resolve(1491300119)] + dico[StringResolver.Resolve(1491300102)] + dico[StringResolver.Resolve(1491300145)] + dico[StringResolver.Resolve(1491300133)] != cnt)
        {
            // The caller learns of a mismatch only through this false return; nothing is thrown or
            // logged, and no price is computed.
            return false;
        }

        // Prix propres au projet
        if (IsImportPrj)
        {
            // The total key is overwritten, not added to, so any earlier total in dico is
            // discarded before the DR terms are added below. The sum reads more keys than
            // CalculationOutputDisplay writes, so dico must already carry those too. Two keys
            // priced at PrjSM405 count towards the price but are not in the microphone check
            // above.
            dico[StringResolver.Resolve(1491300246)] = dico[StringResolver.Resolve(1491299995)] * Settings.Default.PrjSR202 + dico[StringResolver.Resolve(1491299983)] * Settings.Default.PrjSR204 + dico[StringResolver.Resolve(1491299971)] * Settings.Default.PrjSE200 + dico[StringResolver.Resolve(1491300023)] * Settings.Default.PrjSA250 + dico[StringResolver.Resolve(1491300011)] * Settings.Default.PrjST200 + dico[StringResolver.Resolve(1491300308)] * Settings.Default.PrjST400 + dico[StringResolver.Resolve(1491300296)] * Settings.Default.PrjST210 + dico[StringResolver.Resolve(1491300348)] * Settings.Default.PrjST250 + dico[StringResolver.Resolve(1491300336)] * Settings.Default.PrjST510 + dico[StringResolver.Resolve(1491300185)] * Settings.Default.PrjSM405 + dico[StringResolver.Resolve(1491300063)] * Settings.Default.PrjSZ200 + dico[StringResolver.Resolve(1491300051)] * Settings.Default.PrjSA001 + dico[StringResolver.Resolve(1491299868)] * Settings.Default.PrjSA250 + dico[StringResolver.Resolve(1491299859)] * Settings.Default.PrjST200 + dico[StringResolver.Resolve(1491300232)] * Settings.Default.PrjST400 + dico[StringResolver.Resolve(1491300287)] * Settings.Default.PrjST210 + dico[StringResolver.Resolve(1491300274)] * Settings.Default.PrjST250 + dico[StringResolver.Resolve(1491300257)] * Settings.Default.PrjST510 + dico[StringResolver.Resolve(1491300173)] * Settings.Default.PrjSM405 + dico[StringResolver.Resolve(1491300145)] * Settings.Default.PrjST600 + dico[StringResolver.Resolve(1491300133)] * Settings.Default.PrjST700 + dico[StringResolver.Resolve(1491299893)] * Settings.Default.PrjSZ600 + dico[StringResolver.Resolve(1491299846)] * Settings.Default.PrjSZ200 + dico[StringResolver.Resolve(1491299881)] * Settings.Default.PrjSP104 + dico[StringResolver.Resolve(1491299933)] * Settings.Default.PrjSR102A + dico[StringResolver.Resolve(1491299920)] * Settings.Default.PrjSP104 + dico[StringResolver.Resolve(1491299910)] * Settings.Default.PrjSR102A + dico[StringResolver.Resolve(1491300324)] * Settings.Default.PrjST210 + dico[StringResolver.Resolve(1491300119)] * Settings.Default.PrjST250 + dico[StringResolver.Resolve(1491300102)] * Settings.Default.PrjST510 + dico[StringResolver.Resolve(1491299962)] * Settings.Default.PrjST200 + dico[StringResolver.Resolve(1491299950)] * Settings.Default.PrjST400 + dico[StringResolver.Resolve(1491299938)] * Settings.Default.PrjSZ200;
            // The DNP choice is made only after the base sum, so the three DR terms always add to
            // a fresh total.
            if (IsDnpMode())
            {
                // In project DNP mode each DR price falls back to an application DNP price when
                // its project value is 0, picking the EN or plain set by ToolLanguage. For
                // example, PrjSR202DNP = 0 with an English tool prices each DR202 at
                // AppSR202DNPEN.
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300039)] * (Settings.Default.PrjSR202DNP != 0 ? Settings.Default.PrjSR202DNP : (Common.ToolLanguage == Common.Language.EN ? Settings.Default.AppSR202DNPEN : Settings.Default.AppSR202DNP));
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300090)] * (Settings.Default.PrjSR204DNP != 0 ? Settings.Default.PrjSR204DNP : (Common.ToolLanguage == Common.Language.EN ? Settings.Default.AppSR204DNPEN : Settings.Default.AppSR204DNP));
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300073)] * (Settings.Default.PrjSE200DNP != 0 ? Settings.Default.PrjSE200DNP : (Common.ToolLanguage == Common.Language.EN ? Settings.Default.AppSE200DNPEN : Settings.Default.AppSE200DNP));
            }
            else
            {
                // Outside DNP mode the DR202, DR204 and DE200DNP entries are priced at the project
                // SR202, SR204 and SE200 prices.
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300039)] * Settings.Default.PrjSR202;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300090)] * Settings.Default.PrjSR204;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300073)] * Settings.Default.PrjSE200;
            }
        }
        else if (Common.ToolLanguage == Common.Language.EN)
        {
            // With no imported project, the English tool prices every key from the EN application
            // settings. This branch has no zero-value fallback like the project DNP one.
            dico[StringResolver.Resolve(1491300246)] = dico[StringResolver.Resolve(1491299995)] * Settings.Default.AppSR202EN + dico[StringResolver.Resolve(1491299983)] * Settings.Default.AppSR204EN + dico[StringResolver.Resolve(1491299971)] * Settings.Default.AppSE200EN + dico[StringResolver.Resolve(1491300023)] * Settings.Default.AppSA250EN + dico[StringResolver.Resolve(1491300011)] * Settings.Default.AppST200EN + dico[StringResolver.Resolve(1491300308)] * Settings.Default.AppST400EN + dico[StringResolver.Resolve(1491300296)] * Settings.Default.AppST210EN + dico[StringResolver.Resolve(1491300348)] * Settings.Default.AppST250EN + dico[StringResolver.Resolve(1491300336)] * Settings.Default.AppST510EN + dico[StringResolver.Resolve(1491300185)] * Settings.Default.AppSM405EN + dico[StringResolver.Resolve(1491300063)] * Settings.Default.AppSZ200EN + dico[StringResolver.Resolve(1491300051)] * Settings.Default.AppSA001EN + dico[StringResolver.Resolve(1491299868)] * Settings.Default.AppSA250EN + dico[StringResolver.Resolve(1491299859)] * Settings.Default.AppST200EN + dico[StringResolver.Resolve(1491300232)] * Settings.Default.AppST400EN + dico[StringResolver.Resolve(1491300287)] * Settings.Default.AppST210EN + dico[StringResolver.Resolve(1491300274)] * Settings.Default.AppST250EN + dico[StringResolver.Resolve(1491300257)] * Settings.Default.AppST510EN + dico[StringResolver.Resolve(1491300173)] * Settings.Default.AppSM405EN + dico[StringResolver.Resolve(1491300145)] * Settings.Default.AppST600EN + dico[StringResolver.Resolve(1491300133)] * Settings.Default.AppST700EN + dico[StringResolver.Resolve(1491299893)] * Settings.Default.AppSZ600EN + dico[StringResolver.Resolve(1491299846)] * Settings.Default.AppSZ200EN + dico[StringResolver.Resolve(1491299881)] * Settings.Default.AppSP104EN + dico[StringResolver.Resolve(1491299933)] * Settings.Default.AppSR102AEN + dico[StringResolver.Resolve(1491299962)] * Settings.Default.AppST200EN + dico[StringResolver.Resolve(1491299950)] * Settings.Default.AppST400EN + dico[StringResolver.Resolve(1491299938)] * Settings.Default.AppSZ200EN;
            if (IsDnpMode())
            {
                // English DNP prices apply to the three DR-related entries.
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300039)] * Settings.Default.AppSR202DNPEN;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300090)] * Settings.Default.AppSR204DNPEN;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300073)] * Settings.Default.AppSE200DNPEN;
            }
            else
            {
                // Outside DNP mode the English DR entries use the EN SR202, SR204 and SE200
                // prices.
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300039)] * Settings.Default.AppSR202EN;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300090)] * Settings.Default.AppSR204EN;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300073)] * Settings.Default.AppSE200EN;
            }
        }
        else
        {
            // Every other language, JP included, prices each key from the plain application
            // settings, with the same key set as the project branch.
            dico[StringResolver.Resolve(1491300246)] = dico[StringResolver.Resolve(1491299995)] * Settings.Default.AppSR202 + dico[StringResolver.Resolve(1491299983)] * Settings.Default.AppSR204 + dico[StringResolver.Resolve(1491299971)] * Settings.Default.AppSE200 + dico[StringResolver.Resolve(1491300023)] * Settings.Default.AppSA250 + dico[StringResolver.Resolve(1491300011)] * Settings.Default.AppST200 + dico[StringResolver.Resolve(1491300308)] * Settings.Default.AppST400 + dico[StringResolver.Resolve(1491300296)] * Settings.Default.AppST210 + dico[StringResolver.Resolve(1491300348)] * Settings.Default.AppST250 + dico[StringResolver.Resolve(1491300336)] * Settings.Default.AppST510 + dico[StringResolver.Resolve(1491300185)] * Settings.Default.AppSM405 + dico[StringResolver.Resolve(1491300063)] * Settings.Default.AppSZ200 + dico[StringResolver.Resolve(1491300051)] * Settings.Default.AppSA001 + dico[StringResolver.Resolve(1491299868)] * Settings.Default.AppSA250 + dico[StringResolver.Resolve(1491299859)] * Settings.Default.AppST200 + dico[StringResolver.Resolve(1491300232)] * Settings.Default.AppST400 + dico[StringResolver.Resolve(1491300287)] * Settings.Default.AppST210 + dico[StringResolver.Resolve(1491300274)] * Settings.Default.AppST250 + dico[StringResolver.Resolve(1491300257)] * Settings.Default.AppST510 + dico[StringResolver.Resolve(1491300173)] * Settings.Default.AppSM405 + dico[StringResolver.Resolve(1491300145)] * Settings.Default.AppST600 + dico[StringResolver.Resolve(1491300133)] * Settings.Default.AppST700 + dico[StringResolver.Resolve(1491299893)] * Settings.Default.AppSZ600 + dico[StringResolver.Resolve(1491299846)] * Settings.Default.AppSZ200 + dico[StringResolver.Resolve(1491299881)] * Settings.Default.AppSP104 + dico[StringResolver.Resolve(1491299933)] * Settings.Default.AppSR102A + dico[StringResolver.Resolve(1491299920)] * Settings.Default.AppSP104 + dico[StringResolver.Resolve(1491299910)] * Settings.Default.AppSR102A + dico[StringResolver.Resolve(1491300324)] * Settings.Default.AppST210 + dico[StringResolver.Resolve(1491300119)] * Settings.Default.AppST250 + dico[StringResolver.Resolve(1491300102)] * Settings.Default.AppST510 + dico[StringResolver.Resolve(1491299962)] * Settings.Default.AppST200 + dico[StringResolver.Resolve(1491299950)] * Settings.Default.AppST400 + dico[StringResolver.Resolve(1491299938)] * Settings.Default.AppSZ200;
            if (IsDnpMode())
            {
                // In DNP mode the plain application DNP prices apply to the three DR-related
                // entries.
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300039)] * Settings.Default.AppSR202DNP;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300090)] * Settings.Default.AppSR204DNP;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300073)] * Settings.Default.AppSE200DNP;
            }
            else
            {
                // Outside DNP mode the DR entries cost the same as SR202, SR204 and SE200 at
                // application rates.
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300039)] * Settings.Default.AppSR202;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300090)] * Settings.Default.AppSR204;
                dico[StringResolver.Resolve(1491300246)] += dico[StringResolver.Resolve(1491300073)] * Settings.Default.AppSE200;
            }
        }
        // true means the counts matched and the total key in the caller's dictionary now holds the
        // recomputed price.
        return true;
    }
}
