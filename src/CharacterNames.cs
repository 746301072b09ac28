/*
 * Generates random character names from four hard-coded name sets: Spanish first name plus family
 * name, single Taino names, and single gendered Aztec and African names. Each public CreateName
 * method fills its own private lists the first time it finds one of them empty. It then picks an
 * entry with UnityEngine.Random.Range, whose integer form excludes the upper bound, so the index
 * always lands inside the list. The private fill methods are the only code that adds entries, and
 * each clears its lists first, so a refill rebuilds the set rather than appending. Lists are per
 * instance, while the random draws come from Unity's shared static generator, which callers can
 * seed for repeatable names.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A plain class, not a MonoBehaviour, so it is created with new rather than attached to a
/// GameObject, and its lists live as long as the instance does.
/// </summary>
public class CharacterNames
{
    /// <summary>
    /// Each list starts empty and stays empty until the matching CreateName call triggers its fill
    /// method; an empty list is the signal to fill, not an error.
    /// </summary>
    List<string> listNamesSpanishFirstMale = new List<string>();
    /// <summary>
    /// Read only when the gender argument equals FollowerGender.Female; every other value goes to
    /// the male list above.
    /// </summary>
    List<string> listNamesSpanishFirstFemale = new List<string>();
    /// <summary>
    /// Shared by both genders: the family part is drawn from this one list whichever first-name
    /// list was used.
    /// </summary>
    List<string> listNamesSpanishFamily = new List<string>();
    /// <summary>
    /// The only set with no gender split, which is why CreateNameTaino takes no gender argument.
    /// </summary>
    List<string> listNamesTaino = new List<string>();
    /// <summary>
    /// The Aztec and African sets are split by gender but have no family-name list, so their Create
    /// methods return one name with nothing appended.
    /// </summary>
    List<string> listNamesAztecMale = new List<string>();
    List<string> listNamesAztecFemale = new List<string>();
    List<string> listNamesAfricanMale = new List<string>();
    List<string> listNamesAfricanFemale = new List<string>();

    /// <summary>
    /// Builds "First Family" from one random first name and one random family name, joined by a
    /// single space. Only FollowerGender.Female picks from the female list; every other gender
    /// value, including any added later, falls through to the male list.
    /// </summary>
    public string CreateNameSpanish(FollowerGender gender)
    {
        // Guards against a field having been set to null; the field initializers already create
        // each list, so on the normal path these three checks do nothing.
        if (listNamesSpanishFirstMale == null)
            listNamesSpanishFirstMale = new List<string>();
        if (listNamesSpanishFirstFemale == null)
            listNamesSpanishFirstFemale = new List<string>();
        if (listNamesSpanishFamily == null)
            listNamesSpanishFamily = new List<string> ();

        // Refills when any one of the three lists is empty, not only when all are, because a draw
        // from an empty list would index past its end; FillNameListsSpanish clears all three
        // first, so a refill triggered by one empty list does not duplicate the others.
        if (listNamesSpanishFirstMale.Count == 0 || listNamesSpanishFirstFemale.Count == 0 || listNamesSpanishFamily.Count == 0)
            FillNameListsSpanish();

        // Left unassigned here because each branch sets it before use; it is then reused for the
        // family-name draw.
        int index;
        string strFirst;
        // Only the exact Female value selects the female list; the else branch is the default for
        // every other value.
        if (gender == FollowerGender.Female)
        {
            // Random.Range with int arguments returns min inclusive to max exclusive, so a list of
            // 3 names yields 0, 1 or 2 and never Count itself.
            index = Random.Range(0, listNamesSpanishFirstFemale.Count);
            strFirst = listNamesSpanishFirstFemale[index];
        }
        else
        {
            index = Random.Range(0, listNamesSpanishFirstMale.Count);
            strFirst = listNamesSpanishFirstMale[index];
        }
        // The family index is drawn separately from the first-name index, so any first name can
        // pair with any family name, and the number of possible results is the first-name count
        // times the family count.
        index = Random.Range(0, listNamesSpanishFamily.Count);
        // Joins with exactly one space, for example "Diego" and "Torres" give "Diego Torres";
        // nothing is trimmed or recased, so entries come back exactly as stored.
        return (strFirst + " " + listNamesSpanishFamily[index]);
    }

    /// <summary>
    /// Returns one ungendered name, filling the list on first use; the same entry can come back on
    /// consecutive calls because nothing removes or marks a name once it is picked.
    /// </summary>
    public string CreateNameTaino()
    {
        // Same null guard as the Spanish path, for the single Taino list.
        if (listNamesTaino == null)
            listNamesTaino = new List<string>();
        // With only one list, a single emptiness test is enough to decide whether to fill.
        if (listNamesTaino.Count == 0)
            FillNameListsTaino();
        // The exclusive upper bound of Range keeps the index inside the list; a Count of 5 yields
        // 0 to 4.
        int index = Random.Range(0, listNamesTaino.Count);
        return(listNamesTaino[index]);
    }

    /// <summary>
    /// Returns a single name with no family name. Any gender other than FollowerGender.Female gets
    /// the male list.
    /// </summary>
    public string CreateNameAztec(FollowerGender gender)
    {
        // Same null guard as the Spanish path, applied to the two Aztec lists.
        if (listNamesAztecFemale == null)
            listNamesAztecFemale = new List<string>();
        if (listNamesAztecMale == null)
            listNamesAztecMale = new List<string> ();
        // Either list being empty refills both, since FillNameListsAztec clears and rebuilds the
        // pair together.
        if (listNamesAztecFemale.Count == 0 || listNamesAztecMale.Count == 0)
            FillNameListsAztec();
        int index;
        // Each branch returns straight away, so unlike the Spanish method no second part is added;
        // some strings sit in both Aztec lists, so a returned name alone does not show which
        // branch produced it.
        if (gender == FollowerGender.Female)
        {
            index = Random.Range(0, listNamesAztecFemale.Count);
            return(listNamesAztecFemale[index]);
        }
        else
        {
            index = Random.Range(0, listNamesAztecMale.Count);
            return (listNamesAztecMale[index]);
        }
    }

    /// <summary>
    /// Picks one African name by gender, following the same lazy-fill and branch pattern as
    /// CreateNameAztec: FollowerGender.Female selects the female list and every other value the
    /// male list.
    /// </summary>
    public string CreateNameAfrican(FollowerGender gender)
    {
        // Null guard for both African lists, matching the other Create methods.
        if (listNamesAfricanFemale == null)
            listNamesAfricanFemale = new List<string>();
        if (listNamesAfricanMale == null)
            listNamesAfricanMale = new List<string>();
        // Fills both lists together when either is empty; the check runs on every call, but after
        // the first fill it costs only two Count reads.
        if (listNamesAfricanFemale.Count == 0 || listNamesAfricanMale.Count == 0)
            FillNameListsAfrican();
        int index;
        // The gender test decides the list only; the draw and lookup are the same in both
        // branches.
        if (gender == FollowerGender.Female)
        {
            index = Random.Range(0, listNamesAfricanFemale.Count);
            return(listNamesAfricanFemale[index]);
        }
        else
        {
            // Range(0, Count) keeps the index between 0 and Count minus 1, so the lookup stays in
            // range as long as the fill above left the list non-empty.
            index = Random.Range(0, listNamesAfricanMale.Count);
            return(listNamesAfricanMale[index]);
        }
    }

    /// <summary>
    /// Rebuilds all three Spanish lists in place; it is private and reached only from
    /// CreateNameSpanish, after that method has replaced any null list with an empty one.
    /// </summary>
    private void FillNameListsSpanish ()
    {
        // Clearing before adding keeps the lists free of repeats on a refill: if the family list
        // still held its entries and only the male list was empty, skipping Clear would append the
        // family names a second time and double each one's chance of being drawn.
        listNamesSpanishFirstMale.Clear();
        listNamesSpanishFirstFemale.Clear();
        listNamesSpanishFamily.Clear();

        // Male:
        listNamesSpanishFirstMale.Add("Adrián");
        // The order of the Add calls sets each name's index but not its chance of being picked,
        // since Range gives every index equal weight.
        listNamesSpanishFirstMale.Add("Agustín");
        listNamesSpanishFirstMale.Add("Alejo");
        listNamesSpanishFirstMale.Add("Alfredo");
        listNamesSpanishFirstMale.Add("Ambrosio");
        listNamesSpanishFirstMale.Add("Américo");
        listNamesSpanishFirstMale.Add("Antonio");
        listNamesSpanishFirstMale.Add("Basilio");
        listNamesSpanishFirstMale.Add("Bautista");
        listNamesSpanishFirstMale.Add("Bruno");
        listNamesSpanishFirstMale.Add("Calisto");
        listNamesSpanishFirstMale.Add("Camilo");
        listNamesSpanishFirstMale.Add("Carlos");
        listNamesSpanishFirstMale.Add("Cecilio");
        listNamesSpanishFirstMale.Add("Claudio");
        listNamesSpanishFirstMale.Add("Clemente");
        listNamesSpanishFirstMale.Add("Daniel");
        listNamesSpanishFirstMale.Add("Dario");
        listNamesSpanishFirstMale.Add("David");
        listNamesSpanishFirstMale.Add("Desiderio");
        listNamesSpanishFirstMale.Add("Diego");
        listNamesSpanishFirstMale.Add("Domingo");
        listNamesSpanishFirstMale.Add("Edmundo");
        listNamesSpanishFirstMale.Add("Eduardo");
        listNamesSpanishFirstMale.Add("Eligio");
        listNamesSpanishFirstMale.Add("Emiliano");
        listNamesSpanishFirstMale.Add("Emilio");
        listNamesSpanishFirstMale.Add("Enrique");
        listNamesSpanishFirstMale.Add("Ernesto");
        listNamesSpanishFirstMale.Add("Estevan");
        listNamesSpanishFirstMale.Add("Eugenio");
        listNamesSpanishFirstMale.Add("Fabio");
        listNamesSpanishFirstMale.Add("Faustino");
        listNamesSpanishFirstMale.Add("Federico");
        listNamesSpanishFirstMale.Add("Felipe");
        listNamesSpanishFirstMale.Add("Félix");
        listNamesSpanishFirstMale.Add("Fernando");
        listNamesSpanishFirstMale.Add("Fidel");
        listNamesSpanishFirstMale.Add("Flavio");
        listNamesSpanishFirstMale.Add("Florentino");
        listNamesSpanishFirstMale.Add("Francisco");
        listNamesSpanishFirstMale.Add("Gabriel");
        listNamesSpanishFirstMale.Add("Geraldo");
        listNamesSpanishFirstMale.Add("Gonzalo");
        listNamesSpanishFirstMale.Add("Guillermo");
        listNamesSpanishFirstMale.Add("Héctor");
        listNamesSpanishFirstMale.Add("Hernando");
        listNamesSpanishFirstMale.Add("Horacio");
        listNamesSpanishFirstMale.Add("Ignacio");
        listNamesSpanishFirstMale.Add("Ildefonso");
        listNamesSpanishFirstMale.Add("Iñigo");
        listNamesSpanishFirstMale.Add("Isidoro");
        listNamesSpanishFirstMale.Add("Ismael");
        listNamesSpanishFirstMale.Add("Jacobo");
        listNamesSpanishFirstMale.Add("Javier");
        listNamesSpanishFirstMale.Add("Joaquín");
        listNamesSpanishFirstMale.Add("Jorge");
        listNamesSpanishFirstMale.Add("José");
        listNamesSpanishFirstMale.Add("Julio");
        listNamesSpanishFirstMale.Add("León");
        listNamesSpanishFirstMale.Add("Lope");
        listNamesSpanishFirstMale.Add("Luciano");
        listNamesSpanishFirstMale.Add("Luis");
        listNamesSpanishFirstMale.Add("Manuel");
        listNamesSpanishFirstMale.Add("Marcelo");
        listNamesSpanishFirstMale.Add("Marcos");
        listNamesSpanishFirstMale.Add("Mateo");
        listNamesSpanishFirstMale.Add("Mauricio");
        listNamesSpanishFirstMale.Add("Miguel");
        listNamesSpanishFirstMale.Add("Natanael");
        listNamesSpanishFirstMale.Add("Nicolao");
        listNamesSpanishFirstMale.Add("Octavio");
        listNamesSpanishFirstMale.Add("Osvaldo");
        listNamesSpanishFirstMale.Add("Pablo");
        listNamesSpanishFirstMale.Add("Pastor");
        listNamesSpanishFirstMale.Add("Patricio");
        listNamesSpanishFirstMale.Add("Paulino");
        listNamesSpanishFirstMale.Add("Plácido");
        listNamesSpanishFirstMale.Add("Poncio");
        listNamesSpanishFirstMale.Add("Primo");
        listNamesSpanishFirstMale.Add("Rafael");
        listNamesSpanishFirstMale.Add("Ramón");
        listNamesSpanishFirstMale.Add("Renato");
        listNamesSpanishFirstMale.Add("Reynaldo");
        listNamesSpanishFirstMale.Add("Ricardo");
        listNamesSpanishFirstMale.Add("Roberto");
        listNamesSpanishFirstMale.Add("Rodrigo");
        listNamesSpanishFirstMale.Add("Rolando");
        listNamesSpanishFirstMale.Add("Salvador");
        listNamesSpanishFirstMale.Add("Sancho");
        listNamesSpanishFirstMale.Add("Santiago");
        listNamesSpanishFirstMale.Add("Sergio");
        listNamesSpanishFirstMale.Add("Silvestre");
        listNamesSpanishFirstMale.Add("Tito");
        listNamesSpanishFirstMale.Add("Tomás");
        listNamesSpanishFirstMale.Add("Valerio");
        listNamesSpanishFirstMale.Add("Vicente");
        listNamesSpanishFirstMale.Add("Vito");
        listNamesSpanishFirstMale.Add("Yago");
        listNamesSpanishFirstMale.Add("Zacarias");

        // Female:
        listNamesSpanishFirstFemale.Add("Adelaida");
        // Female first names, used only when CreateNameSpanish receives FollowerGender.Female.
        listNamesSpanishFirstFemale.Add("Agata");
        listNamesSpanishFirstFemale.Add("Alba");
        listNamesSpanishFirstFemale.Add("Alejandra");
        listNamesSpanishFirstFemale.Add("Alicia");
        listNamesSpanishFirstFemale.Add("Alondra");
        listNamesSpanishFirstFemale.Add("Amalia");
        listNamesSpanishFirstFemale.Add("Amaranta");
        listNamesSpanishFirstFemale.Add("Angélica");
        listNamesSpanishFirstFemale.Add("Ariadna");
        listNamesSpanishFirstFemale.Add("Beatriz");
        listNamesSpanishFirstFemale.Add("Benita");
        listNamesSpanishFirstFemale.Add("Blanca");
        listNamesSpanishFirstFemale.Add("Calista");
        listNamesSpanishFirstFemale.Add("Candelaria");
        listNamesSpanishFirstFemale.Add("Caridad");
        listNamesSpanishFirstFemale.Add("Carla");
        listNamesSpanishFirstFemale.Add("Carlota");
        listNamesSpanishFirstFemale.Add("Carmen");
        listNamesSpanishFirstFemale.Add("Carolina");
        listNamesSpanishFirstFemale.Add("Catalina");
        listNamesSpanishFirstFemale.Add("Cecilia");
        listNamesSpanishFirstFemale.Add("Consuelo");
        listNamesSpanishFirstFemale.Add("Daniela");
        listNamesSpanishFirstFemale.Add("Desideria");
        listNamesSpanishFirstFemale.Add("Diana");
        listNamesSpanishFirstFemale.Add("Dora");
        listNamesSpanishFirstFemale.Add("Elena");
        listNamesSpanishFirstFemale.Add("Elvira");
        listNamesSpanishFirstFemale.Add("Emelina");
        listNamesSpanishFirstFemale.Add("Emilia");
        listNamesSpanishFirstFemale.Add("Ernesta");
        listNamesSpanishFirstFemale.Add("Esmeralda");
        listNamesSpanishFirstFemale.Add("Esperanza");
        listNamesSpanishFirstFemale.Add("Evangelina");
        listNamesSpanishFirstFemale.Add("Felicia");
        listNamesSpanishFirstFemale.Add("Francisca");
        listNamesSpanishFirstFemale.Add("Georgina");
        listNamesSpanishFirstFemale.Add("Gloria");
        listNamesSpanishFirstFemale.Add("Encarna");
        listNamesSpanishFirstFemale.Add("Ileana");
        listNamesSpanishFirstFemale.Add("Inés");
        listNamesSpanishFirstFemale.Add("Isabel");
        listNamesSpanishFirstFemale.Add("Mercedes");
        listNamesSpanishFirstFemale.Add("Jacinta");
        listNamesSpanishFirstFemale.Add("Jimena");
        listNamesSpanishFirstFemale.Add("Jordana");
        listNamesSpanishFirstFemale.Add("Josefina");
        listNamesSpanishFirstFemale.Add("Juana");
        listNamesSpanishFirstFemale.Add("Julia");
        listNamesSpanishFirstFemale.Add("Laura");
        listNamesSpanishFirstFemale.Add("Leticia");
        listNamesSpanishFirstFemale.Add("Liliana");
        listNamesSpanishFirstFemale.Add("Lola");
        listNamesSpanishFirstFemale.Add("Lorena");
        listNamesSpanishFirstFemale.Add("Lucía");
        listNamesSpanishFirstFemale.Add("Luisa");
        listNamesSpanishFirstFemale.Add("Luz");
        listNamesSpanishFirstFemale.Add("Malena");
        listNamesSpanishFirstFemale.Add("Manuela");
        listNamesSpanishFirstFemale.Add("Marcia");
        listNamesSpanishFirstFemale.Add("Margarita");
        listNamesSpanishFirstFemale.Add("María");
        listNamesSpanishFirstFemale.Add("Marisol");
        listNamesSpanishFirstFemale.Add("Máxima");
        listNamesSpanishFirstFemale.Add("Melisa");
        listNamesSpanishFirstFemale.Add("Micaela");
        listNamesSpanishFirstFemale.Add("Mireya");
        listNamesSpanishFirstFemale.Add("Monica");
        listNamesSpanishFirstFemale.Add("Nieves");
        listNamesSpanishFirstFemale.Add("Noemí");
        listNamesSpanishFirstFemale.Add("Nuria");
        listNamesSpanishFirstFemale.Add("Octavia");
        listNamesSpanishFirstFemale.Add("Ofelia");
        listNamesSpanishFirstFemale.Add("Olivia");
        listNamesSpanishFirstFemale.Add("Paloma");
        listNamesSpanishFirstFemale.Add("Patricia");
        listNamesSpanishFirstFemale.Add("Paula");
        listNamesSpanishFirstFemale.Add("Pía");
        listNamesSpanishFirstFemale.Add("Prudencia");
        listNamesSpanishFirstFemale.Add("Rafaela");
        listNamesSpanishFirstFemale.Add("Ramona");
        listNamesSpanishFirstFemale.Add("Raquel");
        listNamesSpanishFirstFemale.Add("Reyna");
        listNamesSpanishFirstFemale.Add("Roberta");
        listNamesSpanishFirstFemale.Add("Rosalina");
        listNamesSpanishFirstFemale.Add("Rosita");
        listNamesSpanishFirstFemale.Add("Sara");
        listNamesSpanishFirstFemale.Add("Selena");
        listNamesSpanishFirstFemale.Add("Silvia");
        listNamesSpanishFirstFemale.Add("Sofía");
        listNamesSpanishFirstFemale.Add("Soledad");
        listNamesSpanishFirstFemale.Add("Susana");
        listNamesSpanishFirstFemale.Add("Teresa");
        listNamesSpanishFirstFemale.Add("Trinidad");
        listNamesSpanishFirstFemale.Add("Valencia");
        listNamesSpanishFirstFemale.Add("Verónica");
        listNamesSpanishFirstFemale.Add("Violeta");
        listNamesSpanishFirstFemale.Add("Viviana");
        listNamesSpanishFirstFemale.Add("Zoraida");

        // Family:
        listNamesSpanishFamily.Add("Abrego");
        // Family names are attached to every Spanish name regardless of gender, so each entry here
        // is combined with both first-name lists.
        listNamesSpanishFamily.Add("Aguilera");
        listNamesSpanishFamily.Add("Aguirre");
        listNamesSpanishFamily.Add("Álvarez");
        listNamesSpanishFamily.Add("Alvarado");
        listNamesSpanishFamily.Add("Argavieso");
        listNamesSpanishFamily.Add("Arguello");
        listNamesSpanishFamily.Add("Ávila");
        listNamesSpanishFamily.Add("Banderas");
        listNamesSpanishFamily.Add("Bandini");
        listNamesSpanishFamily.Add("Batista");
        listNamesSpanishFamily.Add("Bobadilla");
        listNamesSpanishFamily.Add("Cabeza");
        listNamesSpanishFamily.Add("Cambuston");
        listNamesSpanishFamily.Add("Campina");
        listNamesSpanishFamily.Add("Carrillo");
        listNamesSpanishFamily.Add("Castro");
        listNamesSpanishFamily.Add("Cortes");
        listNamesSpanishFamily.Add("Cota");
        listNamesSpanishFamily.Add("Estrada");
        listNamesSpanishFamily.Add("Figueroa");
        listNamesSpanishFamily.Add("García");
        listNamesSpanishFamily.Add("Garrido");
        listNamesSpanishFamily.Add("González");
        listNamesSpanishFamily.Add("Jiménez");
        listNamesSpanishFamily.Add("León");
        listNamesSpanishFamily.Add("López");
        listNamesSpanishFamily.Add("Lugo");
        listNamesSpanishFamily.Add("Malaspina");
        listNamesSpanishFamily.Add("Marcela");
        listNamesSpanishFamily.Add("Martínez");
        listNamesSpanishFamily.Add("Medina");
        listNamesSpanishFamily.Add("Menéndez");
        listNamesSpanishFamily.Add("Molina");
        listNamesSpanishFamily.Add("Moncada");
        listNamesSpanishFamily.Add("Moraga");
        listNamesSpanishFamily.Add("Morales");
        listNamesSpanishFamily.Add("Moreno");
        listNamesSpanishFamily.Add("Nunez");
        listNamesSpanishFamily.Add("Ortega");
        listNamesSpanishFamily.Add("Pacheco");
        listNamesSpanishFamily.Add("Peralta");
        listNamesSpanishFamily.Add("Pérez");
        listNamesSpanishFamily.Add("Pico");
        listNamesSpanishFamily.Add("Pizarro");
        listNamesSpanishFamily.Add("Ramírez");
        listNamesSpanishFamily.Add("Requena");
        listNamesSpanishFamily.Add("Rodríguez");
        listNamesSpanishFamily.Add("Rivera");
        listNamesSpanishFamily.Add("Ruiz");
        listNamesSpanishFamily.Add("Sepúlveda");
        listNamesSpanishFamily.Add("Serra");
        listNamesSpanishFamily.Add("Suárez");
        listNamesSpanishFamily.Add("Suhol");
        listNamesSpanishFamily.Add("Torres");
        listNamesSpanishFamily.Add("Vacariza");
        listNamesSpanishFamily.Add("Valdez");
        listNamesSpanishFamily.Add("Vallejo");
        listNamesSpanishFamily.Add("Vázquez");
        listNamesSpanishFamily.Add("Yorba");
        listNamesSpanishFamily.Add("Domínguez");
        listNamesSpanishFamily.Add("Avellán");
        listNamesSpanishFamily.Add("Rebollo");
        listNamesSpanishFamily.Add("Pozo");
        listNamesSpanishFamily.Add("Camacho");
        listNamesSpanishFamily.Add("Aragonés");
        listNamesSpanishFamily.Add("Yánez");
        listNamesSpanishFamily.Add("Lago");
        listNamesSpanishFamily.Add("Gutiérrez");
        listNamesSpanishFamily.Add("Mata");
        listNamesSpanishFamily.Add("Díaz");
        listNamesSpanishFamily.Add("Villa");
        listNamesSpanishFamily.Add("Ayala");
        listNamesSpanishFamily.Add("Iruela");
        listNamesSpanishFamily.Add("Labena");
        listNamesSpanishFamily.Add("Couceiro");
        listNamesSpanishFamily.Add("Insua");
        listNamesSpanishFamily.Add("Carmona");
        listNamesSpanishFamily.Add("Caminero");
        listNamesSpanishFamily.Add("Sujar");
        listNamesSpanishFamily.Add("Crespo");
        listNamesSpanishFamily.Add("Gómez");
        listNamesSpanishFamily.Add("Buendía");
        listNamesSpanishFamily.Add("Caínzos");
        listNamesSpanishFamily.Add("Sande");
        listNamesSpanishFamily.Add("Vila");
        listNamesSpanishFamily.Add("Alcubilla");
        listNamesSpanishFamily.Add("Senra");
        listNamesSpanishFamily.Add("Villarejo");
        listNamesSpanishFamily.Add("Ríos");
        listNamesSpanishFamily.Add("Carbajosa");
        listNamesSpanishFamily.Add("Armada");
        listNamesSpanishFamily.Add("Fraga");
        listNamesSpanishFamily.Add("Dorado");
        listNamesSpanishFamily.Add("Martín");
        listNamesSpanishFamily.Add("Tojeiro");
        listNamesSpanishFamily.Add("Vargas");
        listNamesSpanishFamily.Add("Orizales");
        listNamesSpanishFamily.Add("Muñoz");
        listNamesSpanishFamily.Add("Hernández");
    }

    /// <summary>
    /// Fills the single Taino list; called only from CreateNameTaino when that list is empty.
    /// </summary>
    private void FillNameListsTaino ()
    {
        // Clear makes a repeated fill rebuild the list instead of appending a second copy of every
        // name.
        listNamesTaino.Clear();

        // Entries, including their accented letters, are returned unchanged by CreateNameTaino, so
        // what is written here is exactly what callers receive.
        listNamesTaino.Add("Abey");
        listNamesTaino.Add("Acanorex");
        listNamesTaino.Add("Agüeybaná");
        listNamesTaino.Add("Amanex");
        listNamesTaino.Add("Aramaná");
        listNamesTaino.Add("Aramoca");
        listNamesTaino.Add("Arasibo");
        listNamesTaino.Add("Aymaco");
        listNamesTaino.Add("Ayraguay");
        listNamesTaino.Add("Ayamuynuex");
        listNamesTaino.Add("Bagnamanay");
        listNamesTaino.Add("Biautex");
        listNamesTaino.Add("Bojékio");
        listNamesTaino.Add("Cacica");
        listNamesTaino.Add("Cacimar");
        listNamesTaino.Add("Cagüana");
        listNamesTaino.Add("Caguax");
        listNamesTaino.Add("Canóbana");
        listNamesTaino.Add("Caonabo");
        listNamesTaino.Add("Caracamisa");
        listNamesTaino.Add("Cayacoa");
        listNamesTaino.Add("Cayey");
        listNamesTaino.Add("Comerío");
        listNamesTaino.Add("Cotubanami");
        listNamesTaino.Add("Dagüao");
        listNamesTaino.Add("Guababo");
        listNamesTaino.Add("Guacabo");
        listNamesTaino.Add("Guacanagari");
        listNamesTaino.Add("Guaicaba");
        listNamesTaino.Add("Guamá");
        listNamesTaino.Add("Güamaní");
        listNamesTaino.Add("Güaraca");
        listNamesTaino.Add("Guarionex");
        listNamesTaino.Add("Guarocuya");
        listNamesTaino.Add("Guaora");
        listNamesTaino.Add("Guatiguaná");
        listNamesTaino.Add("Guatubanamu");
        listNamesTaino.Add("Guayaney");
        listNamesTaino.Add("Güaybaná");
        listNamesTaino.Add("Habaguanex");
        listNamesTaino.Add("Hatuey");
        listNamesTaino.Add("Haübey");
        listNamesTaino.Add("Hayuya");
        listNamesTaino.Add("Higuamota");
        listNamesTaino.Add("Imotonex");
        listNamesTaino.Add("lguanamá");
        listNamesTaino.Add("Inamoca");
        listNamesTaino.Add("Jacaguax");
        listNamesTaino.Add("Jaragua");
        listNamesTaino.Add("Jibacoa");
        listNamesTaino.Add("Jumacao");
        listNamesTaino.Add("Mabó");
        listNamesTaino.Add("Mabodomaca");
        listNamesTaino.Add("Macuya");
        listNamesTaino.Add("Majagua");
        listNamesTaino.Add("Majúbiatibirí");
        listNamesTaino.Add("Manatiguahuraguana");
        listNamesTaino.Add("Maniquatex");
        listNamesTaino.Add("Manicatoex");
        listNamesTaino.Add("Maragüay");
        listNamesTaino.Add("Mayagoex");
        listNamesTaino.Add("Naguabo");
        listNamesTaino.Add("Nibagua");
        listNamesTaino.Add("Urayoán");
        listNamesTaino.Add("Yacahüey");
        listNamesTaino.Add("Yahíma");
        listNamesTaino.Add("Yaureibo");
        listNamesTaino.Add("Yuisa");
        listNamesTaino.Add("Yuquibo");
    }

    /// <summary>
    /// Rebuilds the Aztec male and female lists as a pair; CreateNameAztec calls it when either one
    /// is empty.
    /// </summary>
    private void FillNameListsAztec ()
    {
        // Both lists are cleared before any Add, so a refill started by one empty list leaves
        // neither list with repeated entries.
        listNamesAztecMale.Clear();
        listNamesAztecFemale.Clear();

        // Male entries; several of these strings also appear in the female list below, so the same
        // name can be produced for either gender.
        listNamesAztecMale.Add("Achcauhtli");
        listNamesAztecMale.Add("Ahuiliztli");
        listNamesAztecMale.Add("Amoxtli");
        listNamesAztecMale.Add("Chicahua");
        listNamesAztecMale.Add("Chimalli");
        listNamesAztecMale.Add("Chipahua");
        listNamesAztecMale.Add("Cipac");
        listNamesAztecMale.Add("Coātl");
        listNamesAztecMale.Add("Coaxoch");
        listNamesAztecMale.Add("Cōzahtli");
        listNamesAztecMale.Add("Cualli");
        listNamesAztecMale.Add("Cuauhtémoc");
        listNamesAztecMale.Add("Cuāuhtl");
        listNamesAztecMale.Add("Cuetlāchtli");
        listNamesAztecMale.Add("Cuetzpalli");
        listNamesAztecMale.Add("Cuīxtli");
        listNamesAztecMale.Add("Ehecatl");
        listNamesAztecMale.Add("Eleuia");
        listNamesAztecMale.Add("Ēlōxōchitl");
        listNamesAztecMale.Add("Etalpalli");
        listNamesAztecMale.Add("Eztli");
        listNamesAztecMale.Add("Huemac");
        listNamesAztecMale.Add("Huitzilihuitl");
        listNamesAztecMale.Add("Huitzitl");
        listNamesAztecMale.Add("Huitztecol");
        listNamesAztecMale.Add("Iccauhtli");
        listNamesAztecMale.Add("Ichtaca");
        listNamesAztecMale.Add("Icnoyotl");
        listNamesAztecMale.Add("Ihuicatl");
        listNamesAztecMale.Add("Ilhicamina");
        listNamesAztecMale.Add("Ilhuitl");
        listNamesAztecMale.Add("Itotia");
        listNamesAztecMale.Add("Itzcuīntli");
        listNamesAztecMale.Add("Itztli");
        listNamesAztecMale.Add("Iuitl");
        listNamesAztecMale.Add("Ixtli");
        listNamesAztecMale.Add("Mahuizoh");
        listNamesAztecMale.Add("Manauia");
        listNamesAztecMale.Add("Matlalihuitl");
        listNamesAztecMale.Add("Mazatl");
        listNamesAztecMale.Add("Mictlantecuhtli");
        listNamesAztecMale.Add("Milintica");
        listNamesAztecMale.Add("Miztli");
        listNamesAztecMale.Add("Moyolehuani");
        listNamesAztecMale.Add("Nahuatl");
        listNamesAztecMale.Add("Namacuix");
        listNamesAztecMale.Add("Necuametl");
        listNamesAztecMale.Add("Nelli");
        listNamesAztecMale.Add("Nezahualcoyotl");
        listNamesAztecMale.Add("Nezahualpilli");
        listNamesAztecMale.Add("Nōchēhuatl");
        listNamesAztecMale.Add("Nochtli");
        listNamesAztecMale.Add("Nopaltzin");
        listNamesAztecMale.Add("Ōcēlōtl");
        listNamesAztecMale.Add("Ocuil");
        listNamesAztecMale.Add("Ohtli");
        listNamesAztecMale.Add("Ōlli");
        listNamesAztecMale.Add("Ozomatli");
        listNamesAztecMale.Add("Quauhtli");
        listNamesAztecMale.Add("Tapayaxi");
        listNamesAztecMale.Add("Tecolōtl");
        listNamesAztecMale.Add("Tenoch");
        listNamesAztecMale.Add("Teoxihuitl");
        listNamesAztecMale.Add("Tepiltzin");
        listNamesAztecMale.Add("Tezcacoatl");
        listNamesAztecMale.Add("Tlacelel");
        listNamesAztecMale.Add("Tlachinolli");
        listNamesAztecMale.Add("Tlālli");
        listNamesAztecMale.Add("Tlanextic");
        listNamesAztecMale.Add("Tlanextli");
        listNamesAztecMale.Add("Tlazohtlaloni");
        listNamesAztecMale.Add("Tlazopilli");
        listNamesAztecMale.Add("Tlexictli");
        listNamesAztecMale.Add("Tlilpotonqui");
        listNamesAztecMale.Add("Tōchtli");
        listNamesAztecMale.Add("Toltecatl");
        listNamesAztecMale.Add("Tonauac");
        listNamesAztecMale.Add("Tōtōtl");
        listNamesAztecMale.Add("Ueman");
        listNamesAztecMale.Add("Uetzcayotl");
        listNamesAztecMale.Add("Xicohtencatl");
        listNamesAztecMale.Add("Xihuitl");
        listNamesAztecMale.Add("Xipil");
        listNamesAztecMale.Add("Xipilli");
        listNamesAztecMale.Add("Xiuhcoatl");
        listNamesAztecMale.Add("Xōchipepe");
        listNamesAztecMale.Add("Xōchitl");
        listNamesAztecMale.Add("Yāōtl");
        listNamesAztecMale.Add("Yayauhqui");
        listNamesAztecMale.Add("Yolotli");
        listNamesAztecMale.Add("Yolyamanitzin");
        listNamesAztecMale.Add("Zipactonal");
        listNamesAztecMale.Add("Zōlin");

        // Female entries, drawn only for FollowerGender.Female; because Range picks an index
        // rather than a distinct name, a string listed more than once is drawn in proportion to
        // how often it appears.
        listNamesAztecFemale.Add("Achcauhtli");
        listNamesAztecFemale.Add("Ahuiliztli");
        listNamesAztecFemale.Add("Amoxtli");
        listNamesAztecFemale.Add("Centehua");
        listNamesAztecFemale.Add("Chalchiuhticue");
        listNamesAztecFemale.Add("Chalchiuitl");
        listNamesAztecFemale.Add("Chicahua");
        listNamesAztecFemale.Add("Chipahua");
        listNamesAztecFemale.Add("Cihuātōn");
        listNamesAztecFemale.Add("Citlalmina");
        listNamesAztecFemale.Add("Coaxoch");
        listNamesAztecFemale.Add("Coszcatl");
        listNamesAztecFemale.Add("Cozamalotl");
        listNamesAztecFemale.Add("Cualli");
        listNamesAztecFemale.Add("Cuicatl");
        listNamesAztecFemale.Add("Eleuia");
        listNamesAztecFemale.Add("Ēlōxōchitl");
        listNamesAztecFemale.Add("Etalpalli");
        listNamesAztecFemale.Add("Eztli");
        listNamesAztecFemale.Add("Ichtaca");
        listNamesAztecFemale.Add("Icnoyotl");
        listNamesAztecFemale.Add("Ihuicatl");
        listNamesAztecFemale.Add("Ilhuitl");
        listNamesAztecFemale.Add("Itotia");
        listNamesAztecFemale.Add("Itzel");
        listNamesAztecFemale.Add("Iuitl");
        listNamesAztecFemale.Add("Ixcatzin");
        listNamesAztecFemale.Add("Ixchel");
        listNamesAztecFemale.Add("Ixtli");
        listNamesAztecFemale.Add("Izel");
        listNamesAztecFemale.Add("Mahuizoh");
        listNamesAztecFemale.Add("Malinalxochitl");
        listNamesAztecFemale.Add("Manauia");
        listNamesAztecFemale.Add("Mecatl");
        listNamesAztecFemale.Add("Miztli");
        listNamesAztecFemale.Add("Miyāoaxōchitl");
        listNamesAztecFemale.Add("Mizquixāhual");
        listNamesAztecFemale.Add("Moyolehuani");
        listNamesAztecFemale.Add("Nahuatl");
        listNamesAztecFemale.Add("Necāhual");
        listNamesAztecFemale.Add("Nelli");
        listNamesAztecFemale.Add("Nenetl");
        listNamesAztecFemale.Add("Nochtli");
        listNamesAztecFemale.Add("Noxochicoztli");
        listNamesAztecFemale.Add("Papā");
        listNamesAztecFemale.Add("Quetzalxochitl");
        listNamesAztecFemale.Add("Sacnite");
        listNamesAztecFemale.Add("Teicuih");
        listNamesAztecFemale.Add("Teoxihuitl");
        listNamesAztecFemale.Add("Tepin");
        listNamesAztecFemale.Add("Teicuih");
        listNamesAztecFemale.Add("Tēyacapan");
        listNamesAztecFemale.Add("Tlachinolli");
        listNamesAztecFemale.Add("Tlacotl");
        listNamesAztecFemale.Add("Tlahcoēhua");
        listNamesAztecFemale.Add("Tlanextli");
        listNamesAztecFemale.Add("Tlazohtzin");
        listNamesAztecFemale.Add("Tlexictli");
        listNamesAztecFemale.Add("Toltecatl");
        listNamesAztecFemale.Add("Tonalnan");
        listNamesAztecFemale.Add("Xihuitl");
        listNamesAztecFemale.Add("Xīlōxōch");
        listNamesAztecFemale.Add("Xipil");
        listNamesAztecFemale.Add("Xiuhcoatl");
        listNamesAztecFemale.Add("Xiuhtonal");
        listNamesAztecFemale.Add("Xochicotzin");
        listNamesAztecFemale.Add("Xochiquetzal");
        listNamesAztecFemale.Add("Xōchitl");
        listNamesAztecFemale.Add("Xochiyotl");
        listNamesAztecFemale.Add("Xōcoh");
        listNamesAztecFemale.Add("Xōcoyōtl");
        listNamesAztecFemale.Add("Yāōtl");
        listNamesAztecFemale.Add("Yayauhqui");
        listNamesAztecFemale.Add("Yolihuani");
        listNamesAztecFemale.Add("Yolotli");
        listNamesAztecFemale.Add("Yoloxochitl");
        listNamesAztecFemale.Add("Yoltzin");
        listNamesAztecFemale.Add("Yolyamanitzin");
        listNamesAztecFemale.Add("Zeltzin");
        listNamesAztecFemale.Add("Zyanya");
    }

    /// <summary>
    /// Rebuilds the African lists as a pair; reached only from CreateNameAfrican when either list
    /// is empty.
    /// </summary>
    private void FillNameListsAfrican ()
    {
        // Clears female before male, the reverse of the Aztec method; the order does not matter
        // because both are cleared before any Add.
        listNamesAfricanFemale.Clear();
        listNamesAfricanMale.Clear();

        // Male entries, used for every gender value other than FollowerGender.Female.
        listNamesAfricanMale.Add("Abioye");
        listNamesAfricanMale.Add("Aboubacar");
        listNamesAfricanMale.Add("Adwoa");
        listNamesAfricanMale.Add("Afia");
        listNamesAfricanMale.Add("Amadi");
        listNamesAfricanMale.Add("Babatunde");
        listNamesAfricanMale.Add("Berko");
        listNamesAfricanMale.Add("Bosede");
        listNamesAfricanMale.Add("Dubaku");
        listNamesAfricanMale.Add("Emem");
        listNamesAfricanMale.Add("Femi");
        listNamesAfricanMale.Add("Ibrahima");
        listNamesAfricanMale.Add("Idowu");
        listNamesAfricanMale.Add("Kobina");
        listNamesAfricanMale.Add("Kofi");
        listNamesAfricanMale.Add("Kojo");
        listNamesAfricanMale.Add("Kwabena");
        listNamesAfricanMale.Add("Kwadwo");
        listNamesAfricanMale.Add("Kwame");
        listNamesAfricanMale.Add("Kwesi");
        listNamesAfricanMale.Add("Lekan");
        listNamesAfricanMale.Add("Mamadou");
        listNamesAfricanMale.Add("Olujimi");
        listNamesAfricanMale.Add("Uzochi");
        listNamesAfricanMale.Add("Yaw");

        // Female entries; as with the Aztec lists, a name may appear in both gendered lists, so
        // the returned string alone does not identify the branch taken.
        listNamesAfricanFemale.Add("Alaba");
        listNamesAfricanFemale.Add("Akosua");
        listNamesAfricanFemale.Add("Awotwi");
        listNamesAfricanFemale.Add("Ayodele");
        listNamesAfricanFemale.Add("Baako");
        listNamesAfricanFemale.Add("Bolanle");
        listNamesAfricanFemale.Add("Dayo");
        listNamesAfricanFemale.Add("Efua");
        listNamesAfricanFemale.Add("Enu");
        listNamesAfricanFemale.Add("Esi");
        listNamesAfricanFemale.Add("Folami");
        listNamesAfricanFemale.Add("Gbemisola");
        listNamesAfricanFemale.Add("Idowu");
        listNamesAfricanFemale.Add("Ige");
        listNamesAfricanFemale.Add("Ime");
        listNamesAfricanFemale.Add("Kunto");
        listNamesAfricanFemale.Add("Lumusu");
        listNamesAfricanFemale.Add("Nkruma");
        listNamesAfricanFemale.Add("Nsia");
        listNamesAfricanFemale.Add("Nsonoma");
        listNamesAfricanFemale.Add("Omolara");
        listNamesAfricanFemale.Add("Thema");
        listNamesAfricanFemale.Add("Titilayo");
        listNamesAfricanFemale.Add("Uduak");
        listNamesAfricanFemale.Add("Yaa");
    }
}
