/*
 * Keeps three private lists of Spanish given and family names, filled once when an instance is
 * constructed, and returns one uniformly random entry from a list on each call. A caller asks
 * randomiseNameGivenGender for a given name, choosing the female or male list, and
 * randomiseNameFamily for a surname, then joins the two itself, since no method here builds the
 * full name. The picks draw on UnityEngine.Random, so the results follow Unity's shared random
 * state rather than a generator owned by the instance. Only the constructor path adds to the
 * lists, so their contents stay fixed after that.
 */
using System.Collections.Generic;
using UnityEngine;

// Class used to generate names for new Follower objects. Names are generated in the following manner:
//
// - Male Name + Ficticious Famiyl Name
// - Female Name + Ficticious Familiy Name

public class RandomNameGenerator
{
    /// <summary>
    /// Surnames shared by both genders. After construction it holds 101 entries, and every entry is
    /// equally likely to be picked.
    /// </summary>
    private List<string> listNamesFamily;
    /// <summary>
    /// Holds 100 entries after construction. It is also the fallback list for any gender that is
    /// not Female.
    /// </summary>
    private List<string> listNamesGivenMale;
    /// <summary>
    /// Holds 100 entries after construction. It is read only when the gender's name matches Female.
    /// </summary>
    private List<string> listNamesGivenFemale;

    //Populate name lists for use the follower names generators 

    public RandomNameGenerator()
    {
        //create lists
        listNamesFamily = new List<string>();
        listNamesGivenMale = new List<string>();
        listNamesGivenFemale = new List<string>();

        // Must run after the three lists are allocated above. Each Add inside it would throw a
        // NullReferenceException on an unassigned field. It also guarantees that no list is empty
        // when the pick methods index into it.
        CreateNameLists();
    }

    // Takes the given gender and randomises a name according to the gender that was passed in

    public string randomiseNameGivenGender(FollowerGender gender)
    {
        // Compares the enum values by their names instead of by value. The result is the same as
        // an equality test only while each enum name is distinct. Every value whose name is not
        // "Female" takes the else branch and draws from the male list.
        if (gender.ToString() == FollowerGender.Female.ToString())
        {
            // The int overload of Random.Range excludes its upper bound, so Count can be passed
            // directly. With 100 female names the index falls in 0..99, which is always a valid
            // position.
            int nameNumber = Random.Range(0, this.listNamesGivenFemale.Count);
            // The same string can come back on consecutive calls, because nothing records which
            // names have already been handed out.
            return this.listNamesGivenFemale[nameNumber];

        }
        else
        {
            // Again Count is used as the exclusive bound, giving an index of 0..99 for the 100
            // male names. An empty list would make Range return 0, and indexing would then throw.
            // Construction prevents that case.
            int nameNumber = Random.Range(0, this.listNamesGivenMale.Count);
            // Repeats are possible here just as in the female branch.
            return this.listNamesGivenMale[nameNumber];
        }
    }

    /// <summary>
    /// Takes no gender, because one surname list serves both branches of randomiseNameGivenGender.
    /// Calls are independent of each other, so a surname picked for one follower can be picked
    /// again for the next.
    /// </summary>
    public string randomiseNameFamily()
    {
        // pick a family name
        int nameNumber = Random.Range(0, this.listNamesFamily.Count);

        // Random.Range(0, 101) yields 0..100, which covers every surname, including those in the
        // second block added at the end of CreateNameLists. Some strings also appear in a
        // given-name list, for example "León", so a male draw followed by a family draw can
        // produce the same word twice.
        return this.listNamesFamily[nameNumber];
    }

    /// <summary>
    /// Appends every name in a fixed order and never clears first. It is private and is called only
    /// from the constructor. A second call would append each name again, which would double each
    /// list while leaving every name's probability unchanged.
    /// </summary>
    private void CreateNameLists()
    {
        //list with male names

        listNamesGivenMale.Add("Adrián");
        // The male block runs through "Zacarias" and adds 100 names. Order has no effect on the
        // odds, because picks are uniform by index, so names can be inserted anywhere.
        listNamesGivenMale.Add("Agustín");
        listNamesGivenMale.Add("Alejo");
        listNamesGivenMale.Add("Alfredo");
        listNamesGivenMale.Add("Ambrosio");
        listNamesGivenMale.Add("Américo");
        listNamesGivenMale.Add("Antonio");
        listNamesGivenMale.Add("Basilio");
        listNamesGivenMale.Add("Bautista");
        listNamesGivenMale.Add("Bruno");
        listNamesGivenMale.Add("Calisto");
        listNamesGivenMale.Add("Camilo");
        listNamesGivenMale.Add("Carlos");
        listNamesGivenMale.Add("Cecilio");
        listNamesGivenMale.Add("Claudio");
        listNamesGivenMale.Add("Clemente");
        listNamesGivenMale.Add("Daniel");
        listNamesGivenMale.Add("Dario");
        listNamesGivenMale.Add("David");
        listNamesGivenMale.Add("Desiderio");
        listNamesGivenMale.Add("Diego");
        listNamesGivenMale.Add("Domingo");
        listNamesGivenMale.Add("Edmundo");
        listNamesGivenMale.Add("Eduardo");
        listNamesGivenMale.Add("Eligio");
        listNamesGivenMale.Add("Emiliano");
        listNamesGivenMale.Add("Emilio");
        listNamesGivenMale.Add("Enrique");
        listNamesGivenMale.Add("Ernesto");
        listNamesGivenMale.Add("Estevan");
        listNamesGivenMale.Add("Eugenio");
        listNamesGivenMale.Add("Fabio");
        listNamesGivenMale.Add("Faustino");
        listNamesGivenMale.Add("Federico");
        listNamesGivenMale.Add("Felipe");
        listNamesGivenMale.Add("Félix");
        listNamesGivenMale.Add("Fernando");
        listNamesGivenMale.Add("Fidel");
        listNamesGivenMale.Add("Flavio");
        listNamesGivenMale.Add("Florentino");
        listNamesGivenMale.Add("Francisco");
        listNamesGivenMale.Add("Gabriel");
        listNamesGivenMale.Add("Geraldo");
        listNamesGivenMale.Add("Gonzalo");
        listNamesGivenMale.Add("Guillermo");
        listNamesGivenMale.Add("Héctor");
        listNamesGivenMale.Add("Hernando");
        listNamesGivenMale.Add("Horacio");
        listNamesGivenMale.Add("Ignacio");
        listNamesGivenMale.Add("Ildefonso");
        listNamesGivenMale.Add("Iñigo");
        listNamesGivenMale.Add("Isidoro");
        listNamesGivenMale.Add("Ismael");
        listNamesGivenMale.Add("Jacobo");
        listNamesGivenMale.Add("Javier");
        listNamesGivenMale.Add("Joaquín");
        listNamesGivenMale.Add("Jorge");
        listNamesGivenMale.Add("José");
        listNamesGivenMale.Add("Julio");
        listNamesGivenMale.Add("León");
        listNamesGivenMale.Add("Lope");
        listNamesGivenMale.Add("Luciano");
        listNamesGivenMale.Add("Luis");
        listNamesGivenMale.Add("Manuel");
        listNamesGivenMale.Add("Marcelo");
        listNamesGivenMale.Add("Marcos");
        listNamesGivenMale.Add("Mateo");
        listNamesGivenMale.Add("Mauricio");
        listNamesGivenMale.Add("Miguel");
        listNamesGivenMale.Add("Natanael");
        listNamesGivenMale.Add("Nicolao");
        listNamesGivenMale.Add("Octavio");
        listNamesGivenMale.Add("Osvaldo");
        listNamesGivenMale.Add("Pablo");
        listNamesGivenMale.Add("Pastor");
        listNamesGivenMale.Add("Patricio");
        listNamesGivenMale.Add("Paulino");
        listNamesGivenMale.Add("Plácido");
        listNamesGivenMale.Add("Poncio");
        listNamesGivenMale.Add("Primo");
        listNamesGivenMale.Add("Rafael");
        listNamesGivenMale.Add("Ramón");
        listNamesGivenMale.Add("Renato");
        listNamesGivenMale.Add("Reynaldo");
        listNamesGivenMale.Add("Ricardo");
        listNamesGivenMale.Add("Roberto");
        listNamesGivenMale.Add("Rodrigo");
        listNamesGivenMale.Add("Rolando");
        listNamesGivenMale.Add("Salvador");
        listNamesGivenMale.Add("Sancho");
        listNamesGivenMale.Add("Santiago");
        listNamesGivenMale.Add("Sergio");
        listNamesGivenMale.Add("Silvestre");
        listNamesGivenMale.Add("Tito");
        listNamesGivenMale.Add("Tomás");
        listNamesGivenMale.Add("Valerio");
        listNamesGivenMale.Add("Vicente");
        listNamesGivenMale.Add("Vito");
        listNamesGivenMale.Add("Yago");
        listNamesGivenMale.Add("Zacarias");

        //list with female names

        listNamesGivenFemale.Add("Adelaida");
        // The female block runs from "Adelaida" through "Zoraida" and adds 100 names. The
        // alphabetical order is broken by entries such as "Encarna" and "Mercedes", but this does
        // not matter to the picker.
        listNamesGivenFemale.Add("Agata");
        listNamesGivenFemale.Add("Alba");
        listNamesGivenFemale.Add("Alejandra");
        listNamesGivenFemale.Add("Alicia");
        listNamesGivenFemale.Add("Alondra");
        listNamesGivenFemale.Add("Amalia");
        listNamesGivenFemale.Add("Amaranta");
        listNamesGivenFemale.Add("Angélica");
        listNamesGivenFemale.Add("Ariadna");
        listNamesGivenFemale.Add("Beatriz");
        listNamesGivenFemale.Add("Benita");
        listNamesGivenFemale.Add("Blanca");
        listNamesGivenFemale.Add("Calista");
        listNamesGivenFemale.Add("Candelaria");
        listNamesGivenFemale.Add("Caridad");
        listNamesGivenFemale.Add("Carla");
        listNamesGivenFemale.Add("Carlota");
        listNamesGivenFemale.Add("Carmen");
        listNamesGivenFemale.Add("Carolina");
        listNamesGivenFemale.Add("Catalina");
        listNamesGivenFemale.Add("Cecilia");
        listNamesGivenFemale.Add("Consuelo");
        listNamesGivenFemale.Add("Daniela");
        listNamesGivenFemale.Add("Desideria");
        listNamesGivenFemale.Add("Diana");
        listNamesGivenFemale.Add("Dora");
        listNamesGivenFemale.Add("Elena");
        listNamesGivenFemale.Add("Elvira");
        listNamesGivenFemale.Add("Emelina");
        listNamesGivenFemale.Add("Emilia");
        listNamesGivenFemale.Add("Ernesta");
        listNamesGivenFemale.Add("Esmeralda");
        listNamesGivenFemale.Add("Esperanza");
        listNamesGivenFemale.Add("Evangelina");
        listNamesGivenFemale.Add("Felicia");
        listNamesGivenFemale.Add("Francisca");
        listNamesGivenFemale.Add("Georgina");
        listNamesGivenFemale.Add("Gloria");
        listNamesGivenFemale.Add("Encarna");
        listNamesGivenFemale.Add("Ileana");
        listNamesGivenFemale.Add("Inés");
        listNamesGivenFemale.Add("Isabel");
        listNamesGivenFemale.Add("Mercedes");
        listNamesGivenFemale.Add("Jacinta");
        listNamesGivenFemale.Add("Jimena");
        listNamesGivenFemale.Add("Jordana");
        listNamesGivenFemale.Add("Josefina");
        listNamesGivenFemale.Add("Juana");
        listNamesGivenFemale.Add("Julia");
        listNamesGivenFemale.Add("Laura");
        listNamesGivenFemale.Add("Leticia");
        listNamesGivenFemale.Add("Liliana");
        listNamesGivenFemale.Add("Lola");
        listNamesGivenFemale.Add("Lorena");
        listNamesGivenFemale.Add("Lucía");
        listNamesGivenFemale.Add("Luisa");
        listNamesGivenFemale.Add("Luz");
        listNamesGivenFemale.Add("Malena");
        listNamesGivenFemale.Add("Manuela");
        listNamesGivenFemale.Add("Marcia");
        listNamesGivenFemale.Add("Margarita");
        listNamesGivenFemale.Add("María");
        listNamesGivenFemale.Add("Marisol");
        listNamesGivenFemale.Add("Máxima");
        listNamesGivenFemale.Add("Melisa");
        listNamesGivenFemale.Add("Micaela");
        listNamesGivenFemale.Add("Mireya");
        listNamesGivenFemale.Add("Monica");
        listNamesGivenFemale.Add("Nieves");
        listNamesGivenFemale.Add("Noemí");
        listNamesGivenFemale.Add("Nuria");
        listNamesGivenFemale.Add("Octavia");
        listNamesGivenFemale.Add("Ofelia");
        listNamesGivenFemale.Add("Olivia");
        listNamesGivenFemale.Add("Paloma");
        listNamesGivenFemale.Add("Patricia");
        listNamesGivenFemale.Add("Paula");
        listNamesGivenFemale.Add("Pía");
        listNamesGivenFemale.Add("Prudencia");
        listNamesGivenFemale.Add("Rafaela");
        listNamesGivenFemale.Add("Ramona");
        listNamesGivenFemale.Add("Raquel");
        listNamesGivenFemale.Add("Reyna");
        listNamesGivenFemale.Add("Roberta");
        listNamesGivenFemale.Add("Rosalina");
        listNamesGivenFemale.Add("Rosita");
        listNamesGivenFemale.Add("Sara");
        listNamesGivenFemale.Add("Selena");
        listNamesGivenFemale.Add("Silvia");
        listNamesGivenFemale.Add("Sofía");
        listNamesGivenFemale.Add("Soledad");
        listNamesGivenFemale.Add("Susana");
        listNamesGivenFemale.Add("Teresa");
        listNamesGivenFemale.Add("Trinidad");
        listNamesGivenFemale.Add("Valencia");
        listNamesGivenFemale.Add("Verónica");
        listNamesGivenFemale.Add("Violeta");
        listNamesGivenFemale.Add("Viviana");
        listNamesGivenFemale.Add("Zoraida");

        // List of Family names
        listNamesFamily.Add("Abrego");
        // The first surname block runs through "Yorba", so the entries from "Abrego" onward occupy
        // indices 0..60.
        listNamesFamily.Add("Aguilera");
        listNamesFamily.Add("Aguirre");
        listNamesFamily.Add("Álvarez");
        listNamesFamily.Add("Alvarado");
        listNamesFamily.Add("Argavieso");
        listNamesFamily.Add("Arguello");
        listNamesFamily.Add("Ávila");
        listNamesFamily.Add("Banderas");
        listNamesFamily.Add("Bandini");
        listNamesFamily.Add("Batista");
        listNamesFamily.Add("Bobadilla");
        listNamesFamily.Add("Cabeza");
        listNamesFamily.Add("Cambuston");
        listNamesFamily.Add("Campina");
        listNamesFamily.Add("Carrillo");
        listNamesFamily.Add("Castro");
        listNamesFamily.Add("Cortes");
        listNamesFamily.Add("Cota");
        listNamesFamily.Add("Estrada");
        listNamesFamily.Add("Figueroa");
        listNamesFamily.Add("García");
        listNamesFamily.Add("Garrido");
        listNamesFamily.Add("González");
        listNamesFamily.Add("Jiménez");
        listNamesFamily.Add("León");
        listNamesFamily.Add("López");
        listNamesFamily.Add("Lugo");
        listNamesFamily.Add("Malaspina");
        listNamesFamily.Add("Marcela");
        listNamesFamily.Add("Martínez");
        listNamesFamily.Add("Medina");
        listNamesFamily.Add("Menéndez");
        listNamesFamily.Add("Molina");
        listNamesFamily.Add("Moncada");
        listNamesFamily.Add("Moraga");
        listNamesFamily.Add("Morales");
        listNamesFamily.Add("Moreno");
        listNamesFamily.Add("Noriega");
        listNamesFamily.Add("Nunez");
        listNamesFamily.Add("Ortega");
        listNamesFamily.Add("Pacheco");
        listNamesFamily.Add("Peralta");
        listNamesFamily.Add("Pérez");
        listNamesFamily.Add("Pico");
        listNamesFamily.Add("Pizarro");
        listNamesFamily.Add("Ramírez");
        listNamesFamily.Add("Requena");
        listNamesFamily.Add("Rodríguez");
        listNamesFamily.Add("Rivera");
        listNamesFamily.Add("Ruiz");
        listNamesFamily.Add("Sepúlveda");
        listNamesFamily.Add("Serra");
        listNamesFamily.Add("Suárez");
        listNamesFamily.Add("Suhol");
        listNamesFamily.Add("Torres");
        listNamesFamily.Add("Vacariza");
        listNamesFamily.Add("Valdez");
        listNamesFamily.Add("Vallejo");
        listNamesFamily.Add("Vázquez");
        listNamesFamily.Add("Yorba");

        // A second run of surnames, not alphabetised, goes into the same list after "Yorba". These
        // take indices 61..100. Adding or removing lines in either block changes Count, and the
        // pick method adapts automatically because it reads Count on each call.
        listNamesFamily.Add("Domínguez");
        listNamesFamily.Add("Avellán");
        listNamesFamily.Add("Rebollo");
        listNamesFamily.Add("Pozo");
        listNamesFamily.Add("Camacho");
        listNamesFamily.Add("Aragonés");
        listNamesFamily.Add("Yánez");
        listNamesFamily.Add("Lago");
        listNamesFamily.Add("Gutiérrez");
        listNamesFamily.Add("Mata");
        listNamesFamily.Add("Díaz");
        listNamesFamily.Add("Villa");
        listNamesFamily.Add("Ayala");
        listNamesFamily.Add("Iruela");
        listNamesFamily.Add("Labena");
        listNamesFamily.Add("Couceiro");
        listNamesFamily.Add("Insua");
        listNamesFamily.Add("Carmona");
        listNamesFamily.Add("Caminero");
        listNamesFamily.Add("Sujar");
        listNamesFamily.Add("Crespo");
        listNamesFamily.Add("Gómez");
        listNamesFamily.Add("Buendía");
        listNamesFamily.Add("Caínzos");
        listNamesFamily.Add("Sande");
        listNamesFamily.Add("Vila");
        listNamesFamily.Add("Alcubilla");
        listNamesFamily.Add("Senra");
        listNamesFamily.Add("Villarejo");
        listNamesFamily.Add("Ríos");
        listNamesFamily.Add("Carbajosa");
        listNamesFamily.Add("Armada");
        listNamesFamily.Add("Fraga");
        listNamesFamily.Add("Dorado");
        listNamesFamily.Add("Martín");
        listNamesFamily.Add("Tojeiro");
        listNamesFamily.Add("Vargas");
        listNamesFamily.Add("Orizales");
        listNamesFamily.Add("Muñoz");
        // Last surname added, at index 100. It is the highest index Random.Range(0, Count) can
        // produce for this list.
        listNamesFamily.Add("Hernández");
    }
}
