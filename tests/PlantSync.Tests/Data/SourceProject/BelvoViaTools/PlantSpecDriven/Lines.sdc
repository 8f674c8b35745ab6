<SpecDriven spec="CS150" rating="300" />
